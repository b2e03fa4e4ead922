/*
 * Holds one package's ID, name, source path and selection flag for binding, and every setter
 * raises PropertyChanged so bound controls refresh.
 */
using System;
using System.ComponentModel;

namespace PackageSourceChanger
{
    public class Package : INotifyPropertyChanged
    {
        private string _packageId;
        public string PackageId
        {
            get { return _packageId; }
            set
            {
                _packageId = value;
                NotifyPropertyChanged("PackageId");
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        private string _source;
        public string Source
        {
            get { return _source; }
            set
            {
                _source = value;
                NotifyPropertyChanged("Source");
            }
        }

        /// <summary>
        /// Built on each read: a Source of D:\Pkgs\App gives "Source: D:\Pkgs\App". No notification
        /// is raised under this name when Source changes.
        /// </summary>
        public string DisplaySource
        {
            get { return "Source: " + this.Source; }
        }


        private bool _isSelected = false;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Setters raise the event even when the new value equals the old one.
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }


        #region Property change notification
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String name)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
