/*
 * Holds one device's identity (name, serial, make, model, full name), its status text, a
 * SharpAdbClient DeviceData handle, three Setting values and the list of units tied to it. The two
 * constructors set different starting states, while ChangeDeviceName and PrintDeviceInfo only
 * rename the device and write its identity fields to the console.
 */
using System;
using System.Collections.Generic;
using SharpAdbClient;

namespace SolraRix
{
    public class DeviceInfo
    {
        public string name { get; set; }
        public string id { get; set; }
        public string serial { get; set; }
        public string make { get; set; }
        public string model { get; set; }
        public string fullDeviceName { get; set; }
        public string status;
        public DeviceData data;
        public Setting facebook;
        public Setting browser;
        public Setting store;
        public List<UnitInfo> units;
        public bool inDatabase;

        /// <summary>
        /// Fills every field from the arguments except id, which stays null, and starts with all
        /// three settings Unset, an empty unit list and inDatabase false.
        /// </summary>
        public DeviceInfo(string serial_, string name_, string fullDeviceName_, string status_, DeviceData data_, string make_, string model_)
        {
            name = name_;
            fullDeviceName = fullDeviceName_;
            serial = serial_;
            make = make_;
            model = model_;
            status = status_;
            data = data_;
            facebook = Setting.Unset;
            browser = Setting.Unset;
            store = Setting.Unset;
            units = new List<UnitInfo>();
            inDatabase = false;
        }

        /// <summary>
        /// Builds a blank entry with empty strings, status "Not Found", no DeviceData and
        /// inDatabase true, the reverse of the other constructor's flag.
        /// </summary>
        public DeviceInfo()
        {
            name = "";
            fullDeviceName = "";
            serial = "";
            make = "";
            model = "";
            status = "Not Found";
            data = null;
            facebook = Setting.Unset;
            browser = Setting.Unset;
            store = Setting.Unset;
            units = new List<UnitInfo>();
            inDatabase = true;
        }

        public void ChangeDeviceName(string newName)
        {
            name = newName;
        }

        public void PrintDeviceInfo()
        {
            Console.WriteLine("Name: " + name + " Full Device Name: " + fullDeviceName + " Serial Number: " + serial + " Make: " + make + " Model: " + model);
        }

    }
}
