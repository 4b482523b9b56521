/*
 * A selectable station area record with a nullable id, a nullable parent id, a name and an alias.
 * Its plain setters raise no change notification.
 */
using Common;
using Common.Utils;
using Common.Models;

namespace OperationCenter.Models
{
    public class StationProvince : Selectable
    {

        private int? _id;
        private int? _pid;
        private string _name;
        private string _alias;

        public int? id { get => _id; set => _id = value; }

        public int? pid { get => _pid; set => _pid = value; }
        public string name { get => _name; set => _name = value; }

        public string alias { get => _alias; set => _alias = value; }


        public StationProvince()
        {

        }

        /// <summary>
        /// Sets only name and id and starts unselected; pid and alias stay null.
        /// </summary>
        public StationProvince(int? id, string name)
        {
            this.name = name;
            this.id = id;
            IsSelected = false;
        }
    }
}
