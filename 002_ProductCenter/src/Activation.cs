/*
 * Holds one entry of a product's activation history: who acted, when, on which version and what
 * action was taken, all as settable properties.
 */
using System;

namespace DalreNia.MapSuite.ProductCenter
{
    public class Activation
    {
        private string userName;
        private DateTime date;
        private string version;
        private string action;

        /// <summary>
        /// The default state uses empty strings and DateTime.MinValue rather than null, so a fresh
        /// entry can be read before any property is set.
        /// </summary>
        public Activation()
            : this(string.Empty, DateTime.MinValue, string.Empty, string.Empty)
        {}

        public Activation(string userName, DateTime date, string version, string action)
        {
            this.userName = userName;
            this.date = date;
            this.version = version;
            this.action = action;
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public string Action
        {
            get { return action; }
            set { action = value; }
        }
    }
}
