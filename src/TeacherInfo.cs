/*
 * TeacherInfo extends AccountInfo with the teacher's students and lesson plans, kept in memory and
 * synced with the lessons web API using the bearer token in Account.userToken. GetStudentList and
 * GetLessonList append server results to the existing lists without clearing them. Adding or
 * removing a lesson calls the server first and changes the local list only on success, while
 * RemoveStudent removes locally before asking the server. AddStudent keeps students ordered by
 * last then first name, but GetStudentList appends in server order. Network and parse errors are
 * caught, printed to the console and reported as false.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace SolraRix
{
    public class TeacherInfo : AccountInfo
    {
        public List<StudentInfo> students;
        public List<LessonPlan> lessons;

        /// <summary>
        /// Copies each AccountInfo field into a new teacher and starts with empty student and
        /// lesson lists. Unlike the parameterless constructor, it does not call LoadPlatforms.
        /// </summary>
        public TeacherInfo(AccountInfo accInfo)
        {
            UserID = accInfo.UserID;
            Name = accInfo.Name;
            RegisterDate = accInfo.RegisterDate;
            IsSubbed = accInfo.IsSubbed;
            ExpirationDate = accInfo.ExpirationDate;
            MaxMachines = accInfo.MaxMachines;
            FirstName = accInfo.FirstName;
            LastName = accInfo.LastName;
            Company = accInfo.Company;
            Email = accInfo.Email;
            Recurring = accInfo.Recurring;
            Trial = accInfo.Trial;
            PastTrial = accInfo.PastTrial;
            Type = accInfo.Type;
            students = new List<StudentInfo>();
            lessons = new List<LessonPlan>();
        }
        /// <summary>
        /// Builds a blank teacher with Type "Teacher" and calls LoadPlatforms. JavaScriptSerializer
        /// needs this constructor when it creates TeacherInfo objects from JSON.
        /// </summary>
        public TeacherInfo()
        {
            UserID = "";
            Name = "";
            RegisterDate = "";
            IsSubbed = false;
            ExpirationDate = "";
            MaxMachines = 0;
            FirstName = "";
            LastName = "";
            Company = "";
            Email = "";
            Recurring = false;
            Trial = false;
            PastTrial = false;
            Type = "Teacher";
            students = new List<StudentInfo>();
            lessons = new List<LessonPlan>();
            LoadPlatforms();
        }

        // Student Section

        // This function queries the SolraRix Database to obtain the list of students linked to this teacher
        public bool GetStudentList()
        {
            try
            {
                // Fetches the students related to this teacher with the stored bearer token.
                // GetResponse throws on a non-success status, and that exception lands in the
                // catch below.
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/relationships/teacher/" + UserID + "/students");
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);
                WebResponse response = httpWebRequest.GetResponse();

                // Get the response text, it comes back as a JSON object containing an array of users, so Read it
                string text = "";
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    text = streamReader.ReadToEnd();
                }

                // Parse the JSON object containing an array of user objects to a StudentInfo array
                var serializer = new JavaScriptSerializer();
                // Each StudentInfo is created through its parameterless constructor, so
                // LoadPlatforms runs once per deserialized student.
                StudentInfo[] studentArray = serializer.Deserialize<StudentInfo[]>(text);

                // Put the studentArray data into the studentList
                foreach (var student in studentArray)
                {
                    // Students are appended in server order. The alphabetical placement that
                    // AddStudent performs is not applied here, and earlier entries are kept.
                    students.Add(student);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return false;
        }
        public bool StudentExists(AccountInfo student)
        {
            for (int i = 0; i < students.Count; i++)
            {
                // Matching is by UserID only, so a different AccountInfo instance for the same
                // user counts as present.
                if (student.UserID == students[i].UserID)
                    return true;                
            }
            return false;
        }
        public StudentInfo FindStudent(StudentInfo student)
        {
            for (int i = 0; i < students.Count; i++)
            {
                if (student.UserID == students[i].UserID)
                    return students[i];
            }
            // When no held student has the same UserID, the argument itself is returned rather
            // than null.
            return student;
        }
        public void AddStudent(StudentInfo newStudent)
        {
            // For each student
            for (int i = 0; i < students.Count; i++)
            {
                // check if the new student's last name comes after or before students[i]'s name
                int newStuCheck = String.Compare(newStudent.LastName, students[i].LastName);

                // if the new student goes before student[i]
                if (newStuCheck < 0)
                {
                    // The new student goes before the first entry whose last name sorts after it.
                    // Example: adding last "B", first "a" to [("A","x"), ("B","c")] skips index 0,
                    // ties on "B" at index 1, and because "a" <= "c" it is inserted at index 1.
                    students.Insert(i, newStudent);
                    return;
                }
                else if (newStuCheck == 0)
                {
                    // On equal last names, an equal or smaller first name goes first, so an exact
                    // duplicate name lands ahead of the existing entry. String.Compare here is
                    // culture-sensitive.
                    if (String.Compare(newStudent.FirstName, students[i].FirstName) <= 0)
                    {
                        students.Insert(i, newStudent);
                        return;
                    }
                }
            }
            // if there are no students, or if the student comes last alphabetically, put it at the end.
            students.Add(newStudent);
        }
        public bool RemoveStudent(int i)
        {
            // An out-of-range index throws before anything changes. Otherwise the student leaves
            // the local list before the server delete, so a false return still leaves it removed
            // locally.
            StudentInfo student = students[i];
            students.RemoveAt(i);
            return Account.deleteTeacherStudent(UserID, student.UserID);
        }
        
        // Lesson Section

        public bool GetLessonList()
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/lessonplans/teacher/" + UserID);
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);
                WebResponse response = httpWebRequest.GetResponse();

                // Get the response text, it comes back as a JSON object containing an array of lesson plans, so Read it
                string text = "";
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    text = streamReader.ReadToEnd();
                }

                // Parse the JSON object containing an array of lesson plan objects to a LessonPlan array
                var serializer = new JavaScriptSerializer();
                // Lesson plans are kept exactly as deserialized. Unlike the student-side loader,
                // no units are loaded for them here.
                LessonPlan[] lessonArray = serializer.Deserialize<LessonPlan[]>(text);

                // Put the lessonArray data into the lessons list
                foreach (var lesson in lessonArray)
                {
                    // Results are appended to any lessons already held.
                    lessons.Add(lesson);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return false;
        }
        public bool AddLesson(string name)
        {
            // id stays 0 unless AddLessonSql parses a server id into it.
            int id = 0;
            // add new lesson to the SQL database
            if (AddLessonSql(name, ref id))
            {
                // Create a new lesson and put it in the lessons list
                LessonPlan newLesson = new LessonPlan(id, name, UserID);
                // The new lesson is built locally from the returned id, the given name and this
                // teacher's UserID, not reread from the server.
                lessons.Add(newLesson);
                return true;
            }
            return false;
        }
        public bool AddLessonSql(string name, ref int id)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/lessonplans/create");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);
                // The name is percent-escaped and a null name is sent as empty. UserID is sent
                // as-is.
                string postData = "name=" + Uri.EscapeDataString(name ?? "") + "&teacher=" + UserID;
                var data = Encoding.ASCII.GetBytes(postData);
                httpWebRequest.ContentLength = data.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                    stream.Write(data, 0, data.Length);
                WebResponse response = httpWebRequest.GetResponse();
                string text = "";
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    text = streamReader.ReadToEnd();
                }
                // remove first 6 chars
                text = text.Substring(6);
                // remove last char
                text = text.TrimEnd('}');
                
                // A non-numeric remainder returns false, and TryParse has then set id to 0.
                if (!int.TryParse(text, out id))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return false;
        }
        public bool RemoveLesson(int i)
        {
            // Deletion on the server comes first. The entry at index i is removed locally only
            // after a status-ok reply, and an out-of-range i throws before any request is made.
            if (RemoveLessonSql(lessons[i].ID))
            {
                lessons.RemoveAt(i);
                return true;
            }
            return false;
        }
        public bool RemoveLessonSql(int id)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/lessonplans/" + id.ToString());
                httpWebRequest.Method = "DELETE";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);
                WebResponse response = httpWebRequest.GetResponse();
                string text = "";
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    text = streamReader.ReadToEnd();
                }
                // Success requires the body to contain this exact text. A differently formatted
                // reply, for example with a space after the colon, counts as failure.
                if (text.Contains("{\"status\":\"ok\"}"))
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return false;
        }
        public bool HasUnit(UnitInfo unit)
        {
            // for each lesson
            for (int i = 0; i < lessons.Count; i++)
            {
                // check whether the lesson has the unit
                for (int j = 0; j < lessons[i].units.Count; j++)
                {
                    // The search returns true as soon as any lesson plan's units list contains the
                    // same UnitID.
                    if (lessons[i].units[j].UnitID == unit.UnitID)
                    {
                        return true;                        
                    }
                }
            }
            return false;
        }

        // return students that aren't already in the lesson
        public List<StudentInfo> GetAvailableStudents(LessonPlan lesson)
        {
            // This local list shadows the students field, so this.students is needed to reach the
            // teacher's roster.
            List<StudentInfo> students = new List<StudentInfo>();
            for (int i = 0; i < this.students.Count; i++)
            {
                // Roster order is kept, and a student is included only when LessonPlan.HasStudent
                // returns false for them.
                if (lesson.HasStudent(this.students[i]) == false)
                {
                    students.Add(this.students[i]);
                }
            }
            return students;
        }
    }
}
