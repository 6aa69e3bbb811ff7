/*
 * Plain data holder linking a unit ID to a category's ID, type and name.
 */
using System;

namespace SolraRix
{
    public class Category
    {
        public int UnitID;
        public int CategoryID;
        public string Type;
        public string Name;
        public Category() { }
    }
}
