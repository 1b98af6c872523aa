using System;

namespace GaldeDex.DataObjects.Json.Post
{
    /// <summary>
    /// One request of an import: the sportsman of the row being written, in the field names of the
    /// request file.
    /// </summary>
    internal class RequestModel
    {
        internal RequestModel()
        {
            Sportsman = new SportsmanRequest();
        }

        internal SportsmanRequest Sportsman { get; private set; }

        internal class SportsmanRequest
        {
            public string lastname;
            public string firstname;
            public string middlename;
            public DateTime birthdate;
            public string sex_id;
            public string category_code;
            public string grade_code;
            public long sportsman_id;
            public string country_id;
            public string fio;

            /// <summary>
            /// Last name, first name and middle name, e.g. "ИВАНОВ Иван ИВАНОВИЧ".
            /// </summary>
            public void FormFullFio()
            {
                fio = string.Join(" ", lastname, firstname, middlename);
            }

            public void FormFio()
            {
                fio = string.Join(" ", lastname, firstname);
            }

            /// <summary>
            /// The values of a new sportsman row in the order the import's insert takes them:
            /// external id (none), first name, last name, middle name, birth date, country, sex.
            /// </summary>
            public object[] ToCommandParameters()
            {
                return new object[] { null, firstname, lastname, middlename, birthdate, country_id, sex_id };
            }
        }
    }
}
