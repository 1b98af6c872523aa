/*
 * Shared ID, name, description and discipline-title fields for sports and activities; ToString
 * shows the name.
 */
using System;


namespace GaldeDex.Data.Model
{
    internal class BaseActivityItem : IBaseActivityItem
    {
        internal string HexFormat = "x3";

        private string desc;
        private string dsplnam;
        private ulong id;
        private string nam;


        public string Desc
        {
            get { return this.desc; }
            set { this.desc = value; }
        }

        public string DisciplineTitle
        {
            get { return this.dsplnam; }
            set { this.dsplnam = value; }
        }

        public ulong ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        internal string IDHex
        {
            // The ID is cast to int and written in lowercase hex padded to at least three digits:
            // 42 gives "02a", 4096 gives "1000".
            get { return Convert.ToString((int)this.id, 16).PadLeft(3, '0'); }
        }

        public string Name
        {
            get { return this.nam; }
            set { this.nam = value; }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
