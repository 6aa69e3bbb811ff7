using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace SolraRix
{
    // Account Info contains many properties that Teachers and Students will both need to store, but each has extra features needed when loaded on a specific account
    public class StudentInfo : AccountInfo
    {
        public List<TeacherInfo> teachers;
        public List<StudentLesson> lessons;

        /// <summary>
        /// Copies the shared account fields. Lists start empty and LoadPlatforms is not called,
        /// unlike the parameterless constructor.
        /// </summary>
        public StudentInfo(AccountInfo accInfo)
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
            teachers = new List<TeacherInfo>();
            lessons = new List<StudentLesson>();
        }
        /// <summary>
        /// Blank student with Type "Student".
        /// </summary>
        public StudentInfo()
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
            Type = "Student";
            teachers = new List<TeacherInfo>();
            lessons = new List<StudentLesson>();
            LoadPlatforms();
        }

        // Teacher Section

        public bool GetTeacherList()
        {
            // Errors are written to the console and reported as false. Results are appended
            // without clearing, so repeat calls duplicate teachers.
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/relationships/student/" + UserID + "/teachers");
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

                // Parse the JSON object containing an array of user objects to a TeacherInfo array
                var serializer = new JavaScriptSerializer();
                // Each teacher comes from the deserializer through the parameterless TeacherInfo
                // constructor, so LoadPlatforms runs once per teacher.
                TeacherInfo[] teacherArray = serializer.Deserialize<TeacherInfo[]>(text);

                // Put the teacherArray data into the teachers list
                foreach (var teacher in teacherArray)
                {
                    teachers.Add(teacher);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// On no match this returns a new blank TeacherInfo, never null. Callers can tell a miss by
        /// its empty UserID.
        /// </summary>
        public TeacherInfo FindTeacher(string id)
        {
            for (int i = 0; i < teachers.Count; i++)
            {
                if (teachers[i].UserID == id)
                    return teachers[i];
            }
            return new TeacherInfo();
        }

        // Lesson Section
        
        // This function queries the SolraRix Database to obtain the list of lessons linked to this student
        // mainMenu allows us to grab all units in the database, so each unit can be paired with a lesson
        public bool GetLessonList(MainMenu mainMenu)
        {
            // If one lesson fails partway, the ones before it stay in lessons and the method still
            // returns false.
            try
            {
                // Query the lessonplans database for all lessonplans assigned to the student
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/lessonplans/student/" + UserID);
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
                LessonPlan[] lessonArray = serializer.Deserialize<LessonPlan[]>(text);

                // Put the lessonArray data into the studentLessonList
                for (int i = 0; i < lessonArray.Length; i++)
                {
                    // Load the lesson with all of it's units
                    lessonArray[i].GetLessonUnits(mainMenu);
                    // Create a new StudentLesson out of this lesson
                    StudentLesson newStudentLesson = new StudentLesson(this, lessonArray[i]);
                    // Add the newStudentLesson to the lessons list
                    AddLesson(newStudentLesson, false);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// loadNodes true creates a server status row for every node, used when the lesson is newly
        /// assigned. false fills the nodes from the server. The lesson is added locally first in
        /// both cases, and the results of the server calls are ignored.
        /// </summary>
        public void AddLesson(StudentLesson lesson, bool loadNodes)
        {
            lessons.Add(lesson);
            if (loadNodes)
            {
                for (int i = 0; i < lesson.nodes.Count; i++)
                {
                    AddNodeSql(lesson.lesson, lesson.nodes[i].UnitID);
                }
            }
            else
            {
                // Get the student lesson node from SQL
                GetSLNode(lesson);
            }
        }
        public void RemoveTeacher(int i)
        {
            teachers.RemoveAt(i);
        }
        /// <summary>
        /// Removes only the first StudentLesson whose lesson ID matches. Nothing is sent to the
        /// service.
        /// </summary>
        public void RemoveLesson(LessonPlan lesson)
        {
            for (int i = 0; i < lessons.Count; i++)
            {
                if (lessons[i].lesson.ID == lesson.ID)
                {
                    lessons.RemoveAt(i);
                    return;
                }
            }
        }
        /// <summary>
        /// Returns "completed/total", for example "2/5". It returns "0/0" both when the lesson is
        /// missing and when it has no nodes.
        /// </summary>
        public string LessonComplete(LessonPlan lesson)
        {
            int complete = 0;
            // for each studentlesson
            for (int i = 0; i < lessons.Count; i++)
            {
                if (lessons[i].lesson.ID == lesson.ID)
                {
                    // for each node
                    for (int j = 0; j < lessons[i].nodes.Count; j++)
                    {
                        // if the node is complete
                        if (lessons[i].nodes[j].Complete)
                        {
                            // add 1 to completed
                            complete++;
                        }
                    }
                    // return completed/total
                    return complete.ToString() + "/" + lessons[i].nodes.Count.ToString();
                }
            }
            // if the lesson isn't in the student lessons, return 0/0
            return "0/0";
        }

        // Checking and graphing functions
        public bool HasUnit(UnitInfo unit)
        {
            // for each lesson
            for (int i = 0; i < lessons.Count; i++)
            {
                // check whether the lesson has the unit
                for (int j = 0; j < lessons[i].nodes.Count; j++)
                {
                    if (unit.UnitID == lessons[i].nodes[j].UnitID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Uses the first node with this UnitID across all lessons. The same unit in another lesson
        /// is not checked.
        /// </summary>
        public bool UnitIsComplete(UnitInfo unit)
        {
            // for each lesson
            for (int i = 0; i < lessons.Count; i++)
            {
                // if the lesson has the unit
                for (int j = 0; j < lessons[i].nodes.Count; j++)
                {
                    if (unit.UnitID == lessons[i].nodes[j].UnitID)
                    {
                        return lessons[i].nodes[j].Complete;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Updates every node with this UnitID in every lesson and stops at the first server
        /// failure. Nodes updated before that stay changed, and nothing is rolled back. Returns
        /// true when no node matches.
        /// </summary>
        public bool CheckUnit(UnitInfo unit, bool check)
        {
            // for each lesson
            for (int i = 0; i < lessons.Count; i++)
            {
                // if the lesson has the unit, update its status
                for (int j = 0; j < lessons[i].nodes.Count; j++)
                {
                    if (unit.UnitID == lessons[i].nodes[j].UnitID)
                    {
                        if (!CheckUnitSql(lessons[i].nodes[j], lessons[i], check))
                            return false;
                    }
                }
            }
            return true;
        }
        public bool CheckUnitSql(StudentLessonNode node, StudentLesson lesson, bool check)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/lessonplans/" + lesson.lesson.ID.ToString() + "/students/status");

                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);
                // bool.ToString() sends "True" or "False". action=update changes an existing
                // status row, while AddNodeSql sends action=create.
                string postData = "unit=" + node.UnitID.ToString() + "&student=" + UserID + "&complete=" + check.ToString() + "&action=update";
                var data = Encoding.ASCII.GetBytes(postData);
                httpWebRequest.ContentLength = data.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                    stream.Write(data, 0, data.Length);

                WebResponse response = httpWebRequest.GetResponse();

                // Read the response text
                string text = "";
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    text = streamReader.ReadToEnd();
                }

                // The local node is changed only after the server confirms, so a failed call
                // leaves the old status in place.
                if (text.Contains("{\"status\":\"ok\"}"))
                {
                    // Mark the node with the new status
                    node.Complete = check;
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
        /// Creates the status row for one unit, always as not complete.
        /// </summary>
        public bool AddNodeSql(LessonPlan lesson, int unitID)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/lessonplans/" + lesson.ID.ToString() + "/students/status");

                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);
                string postData = "unit=" + unitID.ToString() + "&student=" + UserID + "&complete=" + false.ToString() + "&action=create";
                var data = Encoding.ASCII.GetBytes(postData);
                httpWebRequest.ContentLength = data.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                    stream.Write(data, 0, data.Length);

                WebResponse response = httpWebRequest.GetResponse();

                // Read the response text
                string text = "";
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    text = streamReader.ReadToEnd();
                }

                if (text.Contains("{\"status\":\"ok\"}"))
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
        public bool GetSLNode(StudentLesson studentLesson)
        {
            try
            {
                // query the student lesson nodes table for the student's lessons
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsDataApi + "/lessonplans/" + studentLesson.lesson.ID.ToString() + "/student/" + UserID + "/status");
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);
                WebResponse response = httpWebRequest.GetResponse();

                // Get the response text, it comes back as a JSON object containing an array of nodes, so Read it
                string text = "";
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                {
                    text = streamReader.ReadToEnd();
                }

                // Parse the JSON object containing an array of node objects to a StudentLessonNode array
                var serializer = new JavaScriptSerializer();
                // Nodes are copied by position, so the server must return them in the same order
                // as studentLesson.nodes. Returning more nodes than it holds throws, which is
                // caught and logged.
                StudentLessonNode[] studentLessonNodes = serializer.Deserialize<StudentLessonNode[]>(text);

                // Put the node data into the student lesson
                for (int i = 0; i < studentLessonNodes.Length; i++)
                {
                    // pair the lesson with the node
                    studentLesson.nodes[i] = studentLessonNodes[i];
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }

            return false;
        }
        /// <summary>
        /// On no match this returns a new StudentLesson that is not added to lessons.
        /// </summary>
        public StudentLesson GetStudentLesson(LessonPlan lesson)
        {
            for (int i = 0; i < lessons.Count; i++)
            {
                if (lesson.ID == lessons[i].lesson.ID)
                {
                    return lessons[i];
                }
            }
            return new StudentLesson(this, lesson);
        }
        /// <summary>
        /// Lessons from this student's list whose plan belongs to the given teacher, matched by
        /// UserID.
        /// </summary>
        public List<LessonPlan> SharedLessons(TeacherInfo teacher)
        {
            List<LessonPlan> sharedLessons = new List<LessonPlan>();
            for (int i = 0; i < lessons.Count; i++)
            {
                if (lessons[i].lesson.TeacherID == teacher.UserID)
                {
                    sharedLessons.Add(lessons[i].lesson);
                }
            }
            return sharedLessons;
        }
    }
}
