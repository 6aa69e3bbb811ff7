/*
 * Keeps a local copy of one lesson plan's units and students in step with a lessons web service,
 * reached over HTTP with the bearer token in Account.userToken. The load methods fetch the plan's
 * students or units as JSON and fill the local lists. The add, remove and reorder methods post
 * form data and change local state only after the reply contains an ok status. Each enrolled
 * student holds a StudentLesson whose node list matches units index for index, so every change to
 * units is repeated on every student's nodes. Any exception is caught, written to the console and
 * returned as false.
 */
using SharpAdbClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace SolraRix
{
    public class LessonPlan
    {
        public int ID;
        public string Name;
        public string TeacherID;
        /// <summary>
        /// Students enrolled in this plan; each one gets a StudentLesson built for this plan when
        /// it is added here.
        /// </summary>
        public List<StudentInfo> students = new List<StudentInfo>();
        /// <summary>
        /// Units in placement order; index i here lines up with index i of every enrolled student's
        /// nodes.
        /// </summary>
        public List<UnitInfo> units = new List<UnitInfo>();

        public LessonPlan(int PlanID_, string Name_, string TeacherID_)
        {
            ID = PlanID_;
            Name = Name_;
            TeacherID = TeacherID_;
        }
        public LessonPlan()
        {
            ID = 0;
            Name = "";
            TeacherID = "";
        }

        /// <summary>
        /// Loads the plan's students from the service and enrolls each one locally; returns true
        /// only if the request and the parsing both succeed.
        /// </summary>
        public bool GetStudentsOnLesson(TeacherInfo teacher)
        {
            try { 
                // With ID 7 this requests LessonsApi + "/lessonplans/7/students".
                var request = (HttpWebRequest)WebRequest.Create(Program.LessonsApi + "/lessonplans/" + ID.ToString() + "/students");
                request.Method = "GET";
                request.ContentType = "application/json";
                request.Headers.Add("Authorization", "Bearer " + Account.userToken);

                var response = request.GetResponse();
                string jsonString = "";
                using (var stream = new StreamReader(response.GetResponseStream()))
                {
                    jsonString = stream.ReadToEnd();
                }

                var jss = new JavaScriptSerializer();
                // The body must be a JSON array of students; any other shape throws, which lands
                // in the catch and returns false.
                foreach(StudentInfo loadedStudent in jss.Deserialize<StudentInfo[]>(jsonString))
                {
                    StudentInfo stu = loadedStudent;

                    // The deserialized copy is replaced by whatever teacher.FindStudent returns,
                    // and that object is the one stored and given the lesson.
                    stu = teacher.FindStudent(stu);

                    this.students.Add(stu);
                    // The StudentLesson copies the units present at this moment, so GetLessonUnits
                    // must run first for the student's nodes to line up with units.
                    StudentLesson lessonToAdd = new StudentLesson(stu, this);
                    // Passes false here, while AddStudentToLesson passes true for the same call.
                    stu.AddLesson(lessonToAdd, false);
                }

                return true;

            } catch(Exception ex) {
                Console.WriteLine("Error: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Loads the plan's unit ids from the service and maps each id to the matching UnitInfo
        /// already held in mainMenu.units.
        /// </summary>
        public bool GetLessonUnits(MainMenu mainMenu)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Program.LessonsApi + "/lessonplans/" + ID.ToString() + "/units");
                request.Method = "GET";
                request.ContentType = "application/json";
                request.Headers.Add("Authorization", "Bearer " + Account.userToken);

                var response = request.GetResponse();
                string jsonString = "";
                using (var stream = new StreamReader(response.GetResponseStream()))
                {
                    jsonString = stream.ReadToEnd();
                }

                var jss = new JavaScriptSerializer();
                foreach (UnitInfo loadedUnit in jss.Deserialize<UnitInfo[]>(jsonString))
                {
                    UnitInfo unit = loadedUnit;
                    // UnitID is used as an index into mainMenu.units. With 5 menu units, an id of
                    // 2 maps to mainMenu.units[2], and an id of 7 is skipped with no error.
                    if (loadedUnit.UnitID < mainMenu.units.Count)
                    {
                        // The menu's own instance is stored rather than the deserialized one, so
                        // callers that pass a menu unit later will match it in RemoveUnit.
                        unit = mainMenu.units[loadedUnit.UnitID];
                        this.units.Add(unit);
                    }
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
        /// Asks the service to append a unit to the end of the plan. On an ok reply it adds the
        /// unit locally and gives every student a matching node.
        /// </summary>
        public bool AddUnitToLesson(UnitInfo unit)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsApi + "/lessonplans/" + ID.ToString() + "/units/add");
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Method = "POST";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);

                // Placement is the count before the add. With 3 units it sends placement=3, which
                // is the index the unit takes when it is added below.
                string _postData = "unit=" + unit.UnitID.ToString() + "&placement=" + units.Count.ToString();
                // ASCII is enough here because the body holds only field names and digits.
                byte[] byteArray = Encoding.ASCII.GetBytes(_postData);

                // ContentLength has to be set before the request stream is opened and written.
                httpWebRequest.ContentLength = byteArray.Length;

                using (System.IO.Stream dataStream = httpWebRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                var httpResponse = httpWebRequest.GetResponse();

                string retVal = "";
                using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
                {
                    retVal = streamReader.ReadToEnd();
                }

                // This is a plain substring test, so the reply must contain this exact text with
                // no spaces. Any other reply returns false and leaves local state unchanged.
                if(retVal.Contains("{\"status\":\"ok\"}"))
                {
                    this.units.Add(unit);

                    // A node is appended to each student's list so the lists keep lining up with
                    // units by index.
                    for (int i = 0; i < students.Count; i++)
                    {
                        students[i].GetStudentLesson(this).nodes.Add(new StudentLessonNode(unit.UnitID));
                    }

                    return true;
                }
    

            } catch(Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Matches by UnitID, so a different instance with the same id still counts as present.
        /// </summary>
        public bool HasUnit(UnitInfo unit)
        {
            for (int i = 0; i < this.units.Count; i++)
            {
                if (unit.UnitID == this.units[i].UnitID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Asks the service to remove a unit. On an ok reply it drops the unit locally and removes
        /// the matching nodes from every student's list.
        /// </summary>
        public bool RemoveUnit(UnitInfo unit)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsApi + "/lessonplans/" + ID.ToString() + "/units/remove");
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Method = "POST";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);

                string _postData = "unit=" + unit.UnitID.ToString();
                byte[] byteArray = Encoding.ASCII.GetBytes(_postData);

                httpWebRequest.ContentLength = byteArray.Length;

                using (System.IO.Stream dataStream = httpWebRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                var httpResponse = httpWebRequest.GetResponse();

                string retVal = "";
                using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
                {
                    retVal = streamReader.ReadToEnd();
                }

                if (retVal.Contains("{\"status\":\"ok\"}"))
                {
                    // List.Remove drops only the first element equal to unit by the type's Equals,
                    // while each student's nodes are removed by UnitID.
                    this.units.Remove(unit);
                    for (int i = 0; i < students.Count; i++)
                    {
                        students[i].GetStudentLesson(this).RemoveNode(unit);
                    }
                    return true;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Matches by UserID rather than by instance.
        /// </summary>
        public bool HasStudent(StudentInfo student)
        {
            for(int i = 0; i < this.students.Count; i++)
            {
                if(student.UserID == this.students[i].UserID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Enrolls a student on the service. On an ok reply it adds the student locally and
        /// attaches a new StudentLesson.
        /// </summary>
        public bool AddStudentToLesson(StudentInfo student)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsApi + "/lessonplans/" + ID.ToString() + "/students/add");
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Method = "POST";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);

                // UserID is appended as it stands, with no URL encoding.
                string _postData = "student=" + student.UserID;
                byte[] byteArray = Encoding.ASCII.GetBytes(_postData);

                httpWebRequest.ContentLength = byteArray.Length;

                using (System.IO.Stream dataStream = httpWebRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                var httpResponse = httpWebRequest.GetResponse();

                string retVal = "";
                using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
                {
                    retVal = streamReader.ReadToEnd();
                }

                if (retVal.Contains("{\"status\":\"ok\"}"))
                {
                    this.students.Add(student);

                    // The new StudentLesson gets one node for each unit already in the plan.
                    StudentLesson lessonToAdd = new StudentLesson(student, this);
                    student.AddLesson(lessonToAdd, true);

                    return true;
                }


            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Unenrolls a student on the service. On an ok reply it drops the student from this plan
        /// and this plan from the student.
        /// </summary>
        public bool RemoveStudentToLesson(StudentInfo student)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsApi + "/lessonplans/" + ID.ToString() + "/students/remove");
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Method = "POST";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);

                string _postData = "student=" + student.UserID;
                byte[] byteArray = Encoding.ASCII.GetBytes(_postData);

                httpWebRequest.ContentLength = byteArray.Length;

                using (System.IO.Stream dataStream = httpWebRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                var httpResponse = httpWebRequest.GetResponse();

                string retVal = "";
                using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
                {
                    retVal = streamReader.ReadToEnd();
                }

                if (retVal.Contains("{\"status\":\"ok\"}"))
                {
                    // List.Remove uses the student type's Equals, whereas HasStudent compares
                    // UserID.
                    this.students.Remove(student);

                    student.RemoveLesson(this);

                    return true;
                }


            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            return false;
        }


        /// <summary>
        /// Exchanges the units at oldi and newi rather than shifting the ones in between, and every
        /// student's nodes with them. Both must be valid indices into units; the server is told
        /// first and the local swap runs only after an ok reply.
        /// </summary>
        public bool SwapUnitPlacement(UnitInfo unit, int oldi, int newi)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.LessonsApi + "/lessonplans/" + ID.ToString() + "/units/reorder");
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Method = "POST";
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.userToken);

                // Sends both positions, so the service can make the same exchange.
                string _postData = "unit=" + unit.UnitID.ToString() + "&placement_old=" + oldi.ToString() + "&placement_new=" + newi.ToString();

                byte[] byteArray = Encoding.ASCII.GetBytes(_postData);

                httpWebRequest.ContentLength = byteArray.Length;

                using (System.IO.Stream dataStream = httpWebRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                var httpResponse = httpWebRequest.GetResponse();

                string retVal = "";
                using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
                {
                    retVal = streamReader.ReadToEnd();
                }

                if (retVal.Contains("{\"status\":\"ok\"}"))
                {
                    // Swap Unit
                    UnitInfo temp = this.units[oldi];
                    // With units [A, B, C], oldi 0 and newi 2, the result is [C, B, A] and B does
                    // not move.
                    this.units[oldi] = this.units[newi];
                    this.units[newi] = temp;
                    // Each student's node list keeps the units' order.
                    for (int i = 0; i < students.Count; i++)
                    {
                        List<StudentLessonNode> nodes = students[i].GetStudentLesson(this).nodes;
                        // Uses the same two indices as units, so every student's node list must be
                        // at least as long as the larger index + 1; otherwise the throw is caught
                        // and false is returned after units has already been swapped.
                        StudentLessonNode node = nodes[oldi];
                        nodes[oldi] = nodes[newi];
                        nodes[newi] = node;
                    }
                    return true;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            return false;
        }

    }
}
