/*
 * Records one student's progress through a lesson plan as a list of nodes, one per unit in order,
 * each with a unit id and a completion flag.
 */
using System.Collections.Generic;

namespace SolraRix
{
    public class StudentLesson
    {
        public StudentInfo student;
        public LessonPlan lesson;
        public List<StudentLessonNode> nodes = new List<StudentLessonNode>();

        /// <summary>
        /// Copies the plan's units at the moment of construction. Later changes reach nodes only
        /// through LessonPlan's own updates.
        /// </summary>
        public StudentLesson(StudentInfo student_, LessonPlan lesson_)
        {
            this.student = student_;
            this.lesson = lesson_;

            for(int i = 0; i < lesson.units.Count; i++)
            {
                this.nodes.Add(new StudentLessonNode(lesson.units[i].UnitID));
            }
           
        }

        /// <summary>
        /// Removes every node whose UnitID matches, not only the first one.
        /// </summary>
        public void RemoveNode(UnitInfo unit)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if(nodes[i].UnitID == unit.UnitID)
                {
                    // The next node moves into this index, so it is looked at again.
                    nodes.RemoveAt(i--);
                }
            }
        }

    }

    public class StudentLessonNode
    {
        public int UnitID;
        /// <summary>
        /// Starts false in both constructors.
        /// </summary>
        public bool Complete;

        public StudentLessonNode(int unitID_)
        {
            this.UnitID = unitID_;
            this.Complete = false;
        }

        public StudentLessonNode()
        {
            this.UnitID = 0;
            this.Complete = false;
        }
    }
}
