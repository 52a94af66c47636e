/*
 * Holds the program's settings as properties and moves them to and from the current user's
 * registry under Software\BatchProcess. Refresh first resets every property to a default, then
 * overlays what the registry holds. Install and default store locations sit as values of the base
 * key, named path lists under its Locations subkey, and the rest under StoreManager. Save writes
 * the same layout back. The constructor calls Refresh, so a new instance already reflects the
 * registry.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using BatchProcess.Support;
using Microsoft.Win32;

namespace BatchProcess.Core.Support
{
    public class SettingsStore
    {
        /// <summary>
        /// Empty unless StoreManager holds LocalStoreLocation, in which case WorkingStoreLocation
        /// uses it instead of the default.
        /// </summary>
        public string StoreManager_StoreLocation { get; set; }

        /// <summary>
        /// Defaults to BatchProcess\Store\DefaultStore.bst under local application data, and a
        /// DefaultStoreLocation value in the base key overrides it.
        /// </summary>
        public string General_DefaultStoreLocation { get; set; }
        public string General_InstallLocation { get; set; }
        public string General_DefaultContentLocation { get; set; }
        /// <summary>
        /// Stored under the StoreManager value GeneralSkipEmptyJobListProjectItems, a different
        /// name from the property, and defaults to true.
        /// </summary>
        public bool General_SkipEmptyJobListItems { get; set; }
        public bool General_AllowDuplicateEntries { get; set; }

        public string PDM_Vault { get; set; }
        public string PDM_Username { get; set; }
        /// <summary>
        /// Held here in plain form, written through Protection.Protect and read back through
        /// Protection.Deprotect.
        /// </summary>
        public string PDM_Password { get; set; }

        public string WCF_ServerName { get; set; }

        /// <summary>
        /// Where the settings dialog sends its request to find controllers: 127.0.0.1 finds the
        /// controller on this machine, 255.255.255.255 (broadcast) those on the local network.
        /// </summary>
        public string WCF_DiscoveryAddress { get; set; }

        /// <summary>
        /// Where the online job catalogue (list.xml and the files it names) is read from.
        /// </summary>
        public string Online_CatalogueLocation { get; set; }

        /// <summary>
        /// Maps a location name to its ordered paths, with names compared ignoring case. Refresh
        /// adds only names that have at least one value, and always ensures a ReporterTemplates
        /// entry.
        /// </summary>
        public Dictionary<string, List<string>> Locations { get; set; }

        public SettingsStore()
        {
            Refresh();
        }

        /// <summary>
        /// Returns the user's chosen store location, falling back to the default when it is null or
        /// empty.
        /// </summary>
        public string WorkingStoreLocation()
        {
            if (StoreManager_StoreLocation == string.Empty || StoreManager_StoreLocation == null)
                return General_DefaultStoreLocation;
            
            return StoreManager_StoreLocation;
        }

        public void Refresh()
        {
            // Every property is reset first, so settings missing from the registry, or not reached
            // after a failed read, take these defaults rather than earlier values.
            StoreManager_StoreLocation = string.Empty;

            PDM_Username = PDM_Password = PDM_Vault = string.Empty;

            WCF_ServerName = "localhost";
            WCF_DiscoveryAddress = "127.0.0.1";
            Online_CatalogueLocation = "http://www.jobcatalog.example/onlinecontent/";

            General_SkipEmptyJobListItems = true;
            General_AllowDuplicateEntries = false;

            General_DefaultStoreLocation = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "BatchProcess\\Store\\DefaultStore.bst");
            General_DefaultContentLocation = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "BatchProcess\\OnlineContent\\");
            General_InstallLocation = string.Empty;

            // Registry key names ignore case (Mono's registry also hands them back lower-cased), so
            // location names do too.
            Locations = new Dictionary<string, List<string>>(System.StringComparer.OrdinalIgnoreCase);

            try
            {
                // CreateSubKey opens the key or creates it if absent, so a first run reads an
                // empty key instead of failing.
                using (var regCore = Registry.CurrentUser.CreateSubKey(@"Software\BatchProcess\"))
                {
                    foreach (var valueName in regCore.GetValueNames())
                    {
                        // Values with names not listed below are ignored; ToString gives the text
                        // of whatever type the registry returns.
                        var value = regCore.GetValue(valueName).ToString();

                        switch (valueName)
                        {
                            case "InstallLocation":
                                General_InstallLocation = value;
                                break;
                            case "DefaultStoreLocation":
                                General_DefaultStoreLocation = value;
                                break;
                        }
                    }

                    //Locations
                    using (var regLocations = regCore.CreateSubKey("Locations"))
                    {
                        foreach (var locationName in regLocations.GetSubKeyNames())
                        {
                            using (var regLocation = regLocations.OpenSubKey(locationName))
                            {
                                // A location with no values is skipped, so it drops out of
                                // Locations and, on the next Save, out of the registry.
                                if (regLocation.ValueCount > 0)
                                {
                                    // Sorting by name length and then text keeps numeric order, so
                                    // names 10, 2, 1 come out as 1, 2, 10.
                                    var paths = new List<string>();

                                    // Value names are "1", "2" ... in list order, which the
                                    // registry need not keep.
                                    foreach (var pathIndex in regLocation.GetValueNames().OrderBy(n => n.Length).ThenBy(n => n))
                                        paths.Add((string)regLocation.GetValue(pathIndex));

                                    // A repeated name would throw here and end the read through
                                    // the catch below; subkey names are unique ignoring case,
                                    // which the dictionary's comparer matches.
                                    Locations.Add(locationName, paths);
                                }
                            }
                        }
                    }

                    using (var storeManager = regCore.CreateSubKey("StoreManager"))
                    {
                        foreach (var valueName in storeManager.GetValueNames())
                        {
                            var value = storeManager.GetValue(valueName).ToString();

                            switch (valueName)
                            {
                                case "LocalStoreLocation":
                                    StoreManager_StoreLocation = value;
                                    break;
                                case "PDMVault":
                                    PDM_Vault = value;
                                    break;
                                case "PDMUsername":
                                    PDM_Username = value;
                                    break;
                                case "PDMPassword":
                                    PDM_Password = Protection.Deprotect(value);
                                    break;
                                case "GeneralSkipEmptyJobListProjectItems":
                                    // bool.Parse accepts only True or False in any case; other
                                    // text throws, and the StoreManager values not yet read keep
                                    // their defaults.
                                    General_SkipEmptyJobListItems = bool.Parse(value);
                                    break;
                                case "GeneralAllowDuplicateEntries":
                                    General_AllowDuplicateEntries = bool.Parse(value);
                                    break;
                                case "WCFServerName":
                                    WCF_ServerName = value;
                                    break;
                                case "WCFDiscoveryAddress":
                                    WCF_DiscoveryAddress = value;
                                    break;
                                case "OnlineCatalogueLocation":
                                    Online_CatalogueLocation = value;
                                    break;
                            }
                        }
                    }
                }
            }
            catch
            {
                //Use defaults for invalid settings
            }

            // The assembly reporter reads this location, so it always has one: by default the
            // folder the report templates are extracted to.
            if (!Locations.ContainsKey("ReporterTemplates"))
                Locations.Add("ReporterTemplates", new List<string> { BPTaskpane.EXTERNAL_REPORT_TEMPLATE_FOLDER });
        }

        public void Save()
        {
            // A failure part way through leaves the values already set in place and skips the
            // rest.
            try
            {
                using (var regCore = Registry.CurrentUser.CreateSubKey(@"Software\BatchProcess\"))
                {
                    regCore.SetValue("InstallLocation", General_InstallLocation);
                    regCore.SetValue("DefaultStoreLocation", General_DefaultStoreLocation);

                    // Deleting first removes location names no longer in the dictionary; the error
                    // raised when the key does not exist is ignored.
                    try { regCore.DeleteSubKeyTree("Locations"); }
                    catch { } //ignored

                    using (var regLocations = regCore.CreateSubKey("Locations"))
                    {
                        foreach (var location in Locations.Keys)
                        {
                            using (var regLocation = regLocations.CreateSubKey(location))
                            {
                                var index = 0;
                                // Paths are numbered from 1 in list order, so [a, b] becomes 1=a
                                // and 2=b, which Refresh sorts back into place.
                                foreach (var path in Locations[location])
                                    regLocation.SetValue((++index).ToString(), path);
                            }
                        }
                    }

                    using (var storeManager = regCore.CreateSubKey("StoreManager"))
                    {
                        storeManager.SetValue("LocalStoreLocation", StoreManager_StoreLocation);
                        storeManager.SetValue("PDMVault", PDM_Vault);
                        storeManager.SetValue("PDMUsername", PDM_Username);

                        // With a null password nothing is written, so any stored value stays as it
                        // was.
                        if (PDM_Password != null)
                            storeManager.SetValue("PDMPassword", Protection.Protect(PDM_Password));

                        // Refresh reads these back with ToString and bool.Parse, so their stored
                        // text must parse as True or False.
                        storeManager.SetValue("GeneralSkipEmptyJobListProjectItems", General_SkipEmptyJobListItems);
                        storeManager.SetValue("GeneralAllowDuplicateEntries", General_AllowDuplicateEntries);
                        storeManager.SetValue("WCFServerName", WCF_ServerName);
                        storeManager.SetValue("WCFDiscoveryAddress", WCF_DiscoveryAddress);
                        storeManager.SetValue("OnlineCatalogueLocation", Online_CatalogueLocation);
                    }
                }
            }
            catch
            {
                //Store manager will continue running, but settings will be lost on closure
            }
        }
    }
}
