/*
 * Nests the ObjectTypes enum, which gives each kind of object a fixed integer code, with UNDEFINED
 * as -1.
 */
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Core
{
    public class Common
    {
        /// <summary>
        /// Codes run from 1 to 22 except 9, which no member uses; since every value is explicit,
        /// reordering members keeps the codes unchanged.
        /// </summary>
        public enum ObjectTypes
        {
            UNDEFINED = -1,
            User = 1,
            UserGroup = 2,
            Project = 3,
            CalendarEntry = 4,
            Task = 5,
            ToDo = 6,
            Issue = 7,
            File = 8,
            Folder = 10,
            TimesheetTodo = 11,
            IssueRequest = 12,
            ProjectGroup = 13,
			Timesheet = 14,
			List = 15,
			Document = 16,
			Comment = 17,
			Client = 18,
			IssueBox = 19,
			KnowledgeBase = 20,
            Organization = 21,
            VCard = 22
        }
        public Common()
        {
        }
    }
}
