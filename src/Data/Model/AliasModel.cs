/*
 * Pairs a name with a list of alternative spellings; the list starts empty, cannot be replaced
 * from outside, and is matched case-insensitively under the current culture.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace GaldeDex.Data.Model
{
    internal sealed class AliasModel
    {
        internal AliasModel()
        {
            this.Aliases = new List<string>();
        }

        private string alias;
        private List<string> aliases;


        public string Name
        {
            get { return this.alias; }
            set { this.alias = value; }
        }

        public List<string> Aliases
        {
            get { return this.aliases; }
            private set { this.aliases = value; }
        }

        public bool HasAlias(string alias)
        {
            // Only the alias list is searched; Name itself does not count as an alias.
            return this.Aliases.Contains(alias, StringComparer.CurrentCultureIgnoreCase);
        }
    }
}
