/*
 * Finds Android devices through adb, works out a display name, make, model and type for each, and
 * keeps a caller-owned list of DeviceInfo entries in step with what is connected. GetDeviceList
 * marks every known entry "Not Found", then refreshes each connected device in the list by serial.
 * A serial not yet in the list is first registered with the device hub REST API through
 * AddDeviceJson and then appended. The other REST helpers read, rename and remove devices on the
 * same API, and all of them share Program.DeviceHubApi and the bearer token in Account.nexusToken.
 * Further static helpers use adb output, the local apk folder and name matching to decide whether
 * a device has a package, has room for a build, or suits an apk's platform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using RegawMOD.Android;
using SharpAdbClient;
using SolraRix;

namespace SolraRix
{
    /// <summary>
    /// Holds only static methods and no fields, so the only device state it changes is the list
    /// passed into GetDeviceList.
    /// </summary>
    class MobileDevice
    {
        /// <summary>
        /// Changes and returns the same list instance it is given. Entries are never removed, so a
        /// device that has gone away stays listed with status "Not Found". If anything throws while
        /// adb starts or devices are read, the remaining devices are skipped, an error window is
        /// shown, and the partly refreshed list is still returned.
        /// </summary>
        public static List<DeviceInfo> GetDeviceList(List<DeviceInfo> deviceList)
        {
            //Sets the devices to "Not Found" in case they have been disconnected.
            for (int i = 0; i < deviceList.Count; i++)
            {
                // Resetting before enumeration means any entry not matched in this pass keeps this
                // status, while every device that is seen has its status overwritten below.
                deviceList[i].status = "Not Found";
            }

            try
            {
                //Start the adb daemon
                AdbServer AS = new AdbServer();
                // The adb executable path is built from the current working directory, so the
                // process must run from the folder that contains platform-tools.
                var result = AS.StartServer(Environment.CurrentDirectory + @"\platform-tools\adb.exe", false);

                //Get all of the devices
                var client = new AdbClient();
                var devices = client.GetDevices();

                //Loop through the deice to grab its info
                for (int i = 0; i < devices.Count; i++)
                {
                    //Get data about the device
                    string serial = devices[i].Serial;
                    var model = devices[i].Model;
                    string make = "";
                    string model_ = "";
                    string name = "";
                    string fullDeviceName = "";
                    string type = "";
                    // Devices start as not authorized, and only those whose State text contains
                    // "Online" are promoted, so offline or unauthorized devices keep the default.
                    string status = "Not Authorized";

                    if (devices[i].State.ToString().Contains("Online"))
                    {
                        status = "authorized";
                    }

                    //Checks the model to see what type of device it is.
                    if (model.Contains("oculus") || model.Contains("Quest"))
                    {
                        // The first match wins, and Contains allows the prefix to appear anywhere
                        // in the serial, not only at its start. A serial matching none of these,
                        // under a model that matched the outer test, falls through to the last
                        // branch.
                        if (serial.Contains("1PASH") || serial.Contains("1WMHH") || serial.Contains("230YC"))
                        {
                            fullDeviceName = "Oculus Quest";
                            make = "Oculus";
                            model_ = "Quest";
                            type = "headset";
                        }
                        else if (serial.Contains("2G0YC"))
                        {
                            fullDeviceName = "Meta Quest 3";
                            make = "Oculus";
                            model_ = "Quest";
                            type = "headset";
                        }
                        else
                        {
                            fullDeviceName = "Oculus Go";
                            make = "Oculus";
                            model_ = "Go";
                            type = "headset";
                        }

                    }
                    //test for oculus quest if Quest flag hasn't been set
                    else if (serial.Substring(0, 5) == "1WMHH")
                    {
                        // Reached only when neither model marker was present. From here on, serial
                        // tests compare exactly the first five characters, unlike the Contains
                        // tests above.
                        fullDeviceName = "Oculus Quest";
                        make = "Oculus";
                        model_ = "Quest";
                        type = "headset";
                    }
                    else if (serial.Substring(0, 5) == "230YC")
                    {
                        fullDeviceName = "Oculus Quest";
                        make = "Oculus";
                        model_ = "Quest";
                        type = "headset";
                    }
                    else if (model.Contains("Pacific"))
                    {
                        fullDeviceName = "Oculus Go";
                        make = "Oculus";
                        model_ = "Go";
                        type = "headset";
                    }
                    else if (model.Contains("Vive_Focus_Plus"))
                    {
                        fullDeviceName = "Vive Focus";
                        make = "Vive";
                        model_ = "Focus";
                        type = "headset";
                    }
                    else if (model.Contains("VIVE Focus 3") || model.Contains("VIVE_Focus_3"))
                    {
                        fullDeviceName = "Vive Focus 3";
                        make = "Vive";
                        model_ = "Focus 3";
                        type = "headset";
                    }
                    else if (model.Contains("Pico"))
                    {
                        // Sub-branches refine the name. A model that has the outer marker but
                        // neither inner string still counts as a headset, with an empty model_.
                        if (model.Contains("Pico Neo 2"))
                        {
                            fullDeviceName = "Pico Neo 2";
                            make = "Pico";
                            model_ = "Neo 2";
                            type = "headset";
                        }
                        else if (model.Contains("Pico_Neo_3") || model.Contains("Pico Neo 3"))
                        {
                            fullDeviceName = "Pico Neo 3/4";
                            make = "Pico";
                            model_ = "Neo 3/4";
                            type = "headset";
                        }
                        else
                        {
                            fullDeviceName = "Pico";
                            make = "Pico";
                            model_ = "";
                            type = "headset";
                        }
                    }
                    //Test for Pico 4 if "Pico" isn't set
                    else if (model.Contains("A8110") || serial.Substring(0, 5) == "PA815")
                    {
                        // Gives the same make, model and name as the matching sub-branch above,
                        // and catches devices whose model string lacks the outer marker.
                        fullDeviceName = "Pico Neo 3/4";
                        make = "Pico";
                        model_ = "Neo 3/4";
                        type = "headset";
                    }
                    else if (model.Contains("p1pro") || serial.Substring(0, 5) == "D423L")
                    {
                        fullDeviceName = "DPVR P1Pro";
                        make = "DPVR";
                        model_ = "P1Pro";
                        type = "headset";
                    }
                    else if (fullDeviceName == "" && model != null)
                    {
                        // Catch-all for any device that matched no headset rule. Its type becomes
                        // "mobile", and the reported model string is used as full name, make and
                        // model alike.
                        fullDeviceName = devices[i].Model;
                        make = devices[i].Model.ToString();
                        model_ = devices[i].Model;
                        type = "mobile";
                    }
                    //Check if no device is connected
                    else if (model == null)
                    {
                        fullDeviceName = "";
                    }

                    //Find the device within the device list and update or add it.
                    DeviceInfo currentDevice = FindDeviceInList(deviceList, serial);
                    // The display name is the full device name followed by the serial in brackets,
                    // for example "A" with serial "123" gives "A (123)".
                    name = fullDeviceName + " (" + serial + ")";
                    // For a known serial only status, adb data and fullDeviceName are refreshed.
                    // Name, make and model keep the values from when the entry was first added,
                    // and the API is not called again.
                    if (currentDevice != null)
                    {
                        //Update the device
                        currentDevice.status = status;
                        currentDevice.data = devices[i];
                        currentDevice.fullDeviceName = fullDeviceName;
                    }
                    else
                    {
                        // The bool from AddDeviceJson is not checked, so the device is added
                        // locally even when remote registration fails.
                        AddDeviceJson(name, make, model_, type, serial);
                        // The type worked out above goes only to the API call and is not passed to
                        // this constructor.
                        deviceList.Add(new DeviceInfo(serial, name, fullDeviceName, status, devices[i], make, model_));
                    }

                    // Runs inside the device loop, so with n connected devices the whole list is
                    // printed n times.
                    deviceList.ForEach(device => 
                    {
                        Console.WriteLine("Device: ");
                        device.PrintDeviceInfo();
                    });
                }
            }
            catch (Exception ex)
            {
                // Shown without blocking, so the method returns the list straight after reporting
                // the error.
                MessageWindow MW2 = new MessageWindow($"An error occurred: {ex.Message}", false);
                MW2.Show();
            }

            return deviceList;
        }

        /// <summary>
        /// Two platform names are swapped for short tokens and any other value is used as it is.
        /// The result is a case-sensitive substring test, so "Vive Focus" becomes "htc" and matches
        /// a device name like "htc_x". An empty apkPlatform matches every device name.
        /// </summary>
        public static bool CompareDeviceType(string deviceName, string apkPlatform)
        {
            //Convert the names from the APK and Device names to make it easier.
            if (apkPlatform == "Oculus Go")
            {
                apkPlatform = "oculus";       
            }
            else if (apkPlatform == "Vive Focus")
            {
                apkPlatform = "htc";
            }

            return deviceName.Contains(apkPlatform);
        }


        public static void ListDevices()
        {
            // Runs "adb devices" through the Adb helper and only writes its text output to the
            // console. Nothing is parsed or returned.
            Console.WriteLine(Adb.ExecuteAdbCommand(Adb.FormAdbCommand($"devices")));
        }

        /// <summary>
        /// Checks to see if the unit has the app install
        /// </summary>
        /// <param name="device">The headset devices</param>
        /// <param name="packageName">Name of the apk</param>
        /// <returns></returns>
        public static bool HasUnit(string device, string packageName)
        {
            // Lists only third-party packages, one "package:<name>" line each. The target device
            // is chosen by the serial passed to -s.
            using (var reader = new StringReader(Adb.ExecuteAdbCommand(Adb.FormAdbCommand($"-s \"{device}\" shell pm list packages -3"))))
            {
                string line = string.Empty;
                do
                {
                    line = reader.ReadLine();
                    // An exact line match, so looking for "com.a" does not succeed on a line for
                    // "com.ab".
                    if (line == "package:" + packageName)
                    {
                        return true;
                    }
                } while (line != null);
            }
            // Reached when ReadLine returns null at the end of the output without a match.
            // Comparing null to the expected line is simply false, so the loop ends cleanly.
            return false;
        }

        public static string GetAPKStatus(string filename)
        {
            string status;
            
            // apkPath and filename are joined with no separator added, so apkPath must already end
            // with a path separator.
            if (File.Exists(Machine.apkPath + filename))
            {
                status = "Downloaded";
            }
            else
            {
                status = "Not Downloaded";
            }

            return status;
        }

        //Function to check if the device has enough free storage.  
        //This uses adb to get the status of the device instead of using it's FileSystem class
        //which is not accesssible via UWP applications.
        public static bool CheckStorage(Build build, DeviceInfo deviceInfo)
        {
            string fileDirectory1;
            
            fileDirectory1 = "/data";
                
            // The df output is split on single spaces, so runs of padding become empty tokens. The
            // indexes used below are positions in this split array and depend on the exact column
            // spacing the device prints.
            string[] tempMemory = Adb.ExecuteAdbCommand(Adb.FormAdbCommand($"-s \"{deviceInfo.serial}\" shell df {fileDirectory1}")).Split(' ');
            float convertedTempMemory = 0;

            if (deviceInfo.make == "Pico")
            {
                // On Pico, the token is taken to carry a trailing "G" unit. The value is truncated
                // to an int before comparing it with FileSize, so 3.9G counts as 3. Output too
                // short to hold it fails the check.
                if (tempMemory.Length > 18 && float.TryParse(tempMemory[18].Trim('G'), out convertedTempMemory))
                {
                    //Return if there is enough space
                    return ((int)convertedTempMemory > build.FileSize);
                }
                else
                {
                    Console.WriteLine("Parse failed + " + convertedTempMemory);
                    return false;
                }
            }
            else if(deviceInfo.fullDeviceName == "Oculus Go")
            {
                // Unlike the branch above, the token is parsed without trimming a unit, so a token
                // carrying a suffix fails to parse and the check returns false. The comparison
                // keeps the fractional part.
                if (tempMemory.Length > 41 && float.TryParse(tempMemory[41], out convertedTempMemory))
                {
                    Console.WriteLine(convertedTempMemory);
                    Console.WriteLine(build.FileSize);

                    return (convertedTempMemory > build.FileSize);
                }
                else
                {
                    return false;
                }
            }
            else if (deviceInfo.fullDeviceName == "Oculus Quest")
            {
                // Devices with this full name pass without the df output being looked at.
                return true;
            }
            // Any device that matches none of the three cases is treated as lacking space.
            return false;
        }

        /// <summary>
        /// A phone platform accepts every device, and a few device names are also accepted for
        /// another platform. In every other case the device name must equal the platform exactly,
        /// with case counting.
        /// </summary>
        public static bool CheckBrand(string deviceBrand, string platform)
        {
            if (platform == "Android Phone")
            {
                return true;
            } 
            else if (deviceBrand == "Oculus Quest" && platform == "Oculus Go")
            {
                return true;
            }
            else if (deviceBrand.Contains("Quest") && platform == "Oculus Quest")
            {
                return true;
            }
            else if (deviceBrand == "Pico Neo 2" && platform == "Pico")
            {
                return true;
            }
            else
            {
                return (deviceBrand == platform);
            }
        }

        /*
         *JSON functions to backup devices in the database
         */

        public static List<DeviceInfo> GetDevicesSql()
        {
            // An empty list is returned whenever the request or parsing fails, and the error is
            // only written to the console.
            List<DeviceInfo> deviceList = new List<DeviceInfo>();

            try
            {
                //Get the data via JSON/REST
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.DeviceHubApi + "/devices");
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "application/json";
                // The same bearer-token header is used by every device hub request in this class,
                // so Account.nexusToken must be set before any of them is called.
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.nexusToken);

                //Get the data response from the GET request
                WebResponse getResponse = httpWebRequest.GetResponse();

                //convert to string
                string dataString = "";
                using (var streamReader = new StreamReader(getResponse.GetResponseStream()))
                {
                    dataString = streamReader.ReadToEnd();
                }

                System.Web.Script.Serialization.JavaScriptSerializer json_serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // Maps a JSON array onto DeviceInfo objects by matching member names. If this
                // throws, nothing has been added yet, so the catch leaves the returned list empty.
                DeviceInfo[] inputData = json_serializer.Deserialize<DeviceInfo[]>(dataString);

                for (int i = 0; i < inputData.Length;i++)
                {
                    deviceList.Add(inputData[i]);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return deviceList;
        }

        /// <summary>
        /// A linear scan on exact serial equality. With duplicate serials the first entry wins, and
        /// null means the serial is not listed.
        /// </summary>
        public static DeviceInfo FindDeviceInList(List<DeviceInfo> deviceList, string serial)
        {
            for (int i = 0; i < deviceList.Count; i++)
            {
                if (deviceList[i].serial == serial)
                {
                    return deviceList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Remove a device from the database
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool RemoveDeviceJson(string id)
        {
            // Any exception returns false, including a non-success HTTP status, which GetResponse
            // raises as a WebException.
            try
            {
                //Connect to the URL via post
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.DeviceHubApi + "/devices/remove");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.nexusToken);

                //Add the POST params
                string postString = "id=" + WebUtility.UrlEncode(id);
                // UrlEncode output is all ASCII, so ASCII encoding loses nothing. ContentLength
                // must be set to this byte count before the request stream is opened and written.
                var data = Encoding.ASCII.GetBytes(postString);
                httpWebRequest.ContentLength = data.Length;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                //Get the data response from the POST request
                var response = httpWebRequest.GetResponse();
                var responseString = "";
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();
                }
                if (responseString.Contains(@""))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Registers one device using form fields, each URL-encoded. GetDeviceList calls it once
        /// for every serial the list has not seen before.
        /// </summary>
        public static bool AddDeviceJson(string name_, string make_, string model_, string type_, string serial_)
        {
            try
            {
                //Connect to the URL via post
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.DeviceHubApi + "/devices/register");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.nexusToken);
                
                //Add the POST params
                string postString = "name=" + WebUtility.UrlEncode(name_) + "&make=" + WebUtility.UrlEncode(make_) + "&model=" + WebUtility.UrlEncode(model_) + "&type=" + WebUtility.UrlEncode(type_) + "&serial=" + WebUtility.UrlEncode(serial_);
                
                var data = Encoding.ASCII.GetBytes(postString);
                // The declared length must equal the bytes written below, or the request fails.
                httpWebRequest.ContentLength = data.Length;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                //Get the data response from the POST request
                var response = httpWebRequest.GetResponse();
                var responseString = "";
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();
                }

                // Success here means the response body holds the new device's "id" field. Any
                // other body returns false.
                if(responseString.Contains(@"""id""")){

                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Renames the device with the given id and follows the same request pattern as the other
        /// POST helpers. Network or HTTP errors are logged and give false.
        /// </summary>
        public static bool UpdateDeviceJson(string id, string name)
        {
            try
            {
                //Connect to the URL via post
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.DeviceHubApi + "//devices/change-name");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.nexusToken);

                //Add the POST params
                string postString = "id=" + WebUtility.UrlEncode(id) + "&name=" + WebUtility.UrlEncode(name);
                var data = Encoding.ASCII.GetBytes(postString);
                httpWebRequest.ContentLength = data.Length;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                //Get the data response from the POST request
                var response = httpWebRequest.GetResponse();
                var responseString = "";
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();
                }
                if (responseString.Contains(@""))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return false;
        }
    }
}
