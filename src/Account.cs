/*
 * Signs in by posting the user name and password as a form to the login endpoint. It keeps the
 * returned tokens, expiration date and account in static fields that later calls read;
 * deleteTeacherStudent sends the userToken set here. The account is wrapped in a teacher or
 * student type by its Type string, then the platforms saved on this machine are loaded into it.
 * Failures come back as a message string or false rather than as exceptions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolraRix
{
    /// <summary>
    /// The signed-in account and the tokens that every service call sends.
    /// </summary>
    public static class Account
    {
        public static AccountInfo accInfo;
        // Sent to the peltevo and devicehub services.
        public static string nexusToken;
        // Sent to the lessons services.
        public static string userToken;
        // DateTime.MinValue when the account has no expiration date.
        public static DateTime expirationDate = DateTime.MinValue;

        /// <summary>
        /// Signs in with the peltevo service. Returns null on success, else the reason it failed.
        /// </summary>
        public static string SignIn(string user, string password)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.PeltevoApi + "/auth/login");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // Each value is URL-encoded, so an & or = inside a password cannot split the form
                // fields, and the encoded text is plain ASCII.
                var data = Encoding.ASCII.GetBytes("username=" + WebUtility.UrlEncode(user) + "&password=" + WebUtility.UrlEncode(password));
                // The length has to be set before the request stream is opened and written.
                httpWebRequest.ContentLength = data.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                string text;
                using (var reader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                {
                    text = reader.ReadToEnd();
                }
                var res = JObject.Parse(text);
                // The tokens are stored before the account is read, so a failure further down
                // still leaves them set.
                nexusToken = (string)res["nexusToken"];
                userToken = (string)res["userToken"];
                AccountInfo acc = res["account"].ToObject<AccountInfo>();
                DateTime exp;
                // A missing or unparseable date becomes MinValue, the marker for no expiration; a
                // null ExpirationDate makes TryParse return false.
                expirationDate = DateTime.TryParse(acc.ExpirationDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out exp) ? exp : DateTime.MinValue;

                // Any Type other than Teacher or Student keeps the plain AccountInfo object.
                if (acc.Type == "Teacher")
                {
                    accInfo = new TeacherInfo(acc);
                }
                else if (acc.Type == "Student")
                {
                    accInfo = new StudentInfo(acc);
                }
                else
                {
                    accInfo = acc;
                }
                accInfo.LoadPlatforms();
                return null;
            }
            catch (WebException exc) when (exc.Response != null)
            {
                using (var reader = new StreamReader(exc.Response.GetResponseStream()))
                {
                    string text = reader.ReadToEnd();
                    try
                    {
                        return (string)JObject.Parse(text)["message"] ?? exc.Message;
                    }
                    catch (JsonException)
                    {
                        return exc.Message;
                    }
                }
            }
            catch (Exception exc)
            {
                return exc.Message;
            }
        }

        /// <summary>
        /// Ends the link between a teacher and a student on the lessons service.
        /// </summary>
        public static bool deleteTeacherStudent(string teacherId, string studentId)
        {
            try
            {
                // Both IDs are escaped, so a slash in either one cannot change the request path.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/relationships/teacher/" + Uri.EscapeDataString(teacherId) + "/students/" + Uri.EscapeDataString(studentId));
                httpWebRequest.Method = "DELETE";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + userToken);
                using (var reader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                {
                    // Success needs this exact compact text in the body, so a reply with extra
                    // spaces counts as failure.
                    return reader.ReadToEnd().Contains("{\"status\":\"ok\"}");
                }
            }
            catch (Exception exc)
            {
                // Every error is only logged and ends as false.
                Console.WriteLine("Error: " + exc.Message);
            }
            return false;
        }
    }
}
