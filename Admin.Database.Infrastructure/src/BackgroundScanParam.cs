/*
 * Serializable background-scan settings made of an enable flag, a file list with separate addition
 * and deletion lists, a marker for an undefined file list, and the SepFileToScan string. Copying
 * duplicates each list element, GetDefault turns scanning off, and HasUndef tells whether the flag
 * or the file list is undefined.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class BackgroundScanParam
    {
        [DataMember]
        public bool? BackgroundScanEnabled { get; set; }

        [DataMember]        
        [CompareProperties]
        public List<ExcludeViewItem> FilesToScan { get; set; }

        [DataMember]
        [CompareProperties]
        public List<ExcludeViewItem> FilesToScanAdd { get; set; }

        [DataMember]
        [CompareProperties]
        public List<ExcludeViewItem> FilesToScanDelete { get; set; }
              
        [DataMember]
        public bool? FilesToScanUndef { get; set; }

        [DataMember]
        public string SepFileToScan { get; set; }

        /// <summary>
        /// Starts with three empty lists, so callers can add items without a null check; the flag
        /// and SepFileToScan stay null.
        /// </summary>
        public BackgroundScanParam()
        {
            FilesToScan = new List<ExcludeViewItem>();
            FilesToScanAdd = new List<ExcludeViewItem>();
            FilesToScanDelete = new List<ExcludeViewItem>();
        }

        /// <summary>
        /// Does not run the parameterless constructor. A list that is null in other stays null
        /// here, and when other is null, every list stays null.
        /// </summary>
        public BackgroundScanParam(BackgroundScanParam other)
        {
            if (other != null)
            {
                BackgroundScanEnabled = other.BackgroundScanEnabled;

                if (other.FilesToScan != null)
                {
                    FilesToScan = new List<ExcludeViewItem>();

                    foreach (var item in other.FilesToScan)
                    {
                        // Each element goes through ExcludeViewItem's copy constructor, so the new
                        // lists hold new item objects rather than shared references.
                        FilesToScan.Add(new ExcludeViewItem(item));
                    }
                }

                if (other.FilesToScanAdd != null)
                {
                    FilesToScanAdd = new List<ExcludeViewItem>();

                    foreach (var item in other.FilesToScanAdd)
                    {
                        FilesToScanAdd.Add(new ExcludeViewItem(item));
                    }
                }

                if (other.FilesToScanDelete != null)
                {
                    FilesToScanDelete = new List<ExcludeViewItem>();

                    foreach (var item in other.FilesToScanDelete)
                    {
                        FilesToScanDelete.Add(new ExcludeViewItem(item));
                    }
                }

                FilesToScanUndef = other.FilesToScanUndef;

                SepFileToScan = other.SepFileToScan;             
            }
        }


        /// <summary>
        /// Sets up the same empty lists as the parameterless constructor, plus scanning switched
        /// off; FilesToScanUndef and SepFileToScan remain null.
        /// </summary>
        public static BackgroundScanParam GetDefault()
        {
            return new BackgroundScanParam
            {
                BackgroundScanEnabled = false,
                FilesToScan = new List<ExcludeViewItem>(),
                FilesToScanAdd = new List<ExcludeViewItem>(),
                FilesToScanDelete = new List<ExcludeViewItem>()
            };
        }

        [System.Xml.Serialization.XmlIgnore]
        [IgnoreDataMember]
        public bool HasUndef
        {
            get
            {
                // True when BackgroundScanEnabled is null or FilesToScanUndef is true; a null
                // FilesToScanUndef counts as defined. The three lists are not checked.
                return !(BackgroundScanEnabled != null &&
                         FilesToScanUndef != true);
            }
        }
    }
}
