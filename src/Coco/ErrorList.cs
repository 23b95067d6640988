using System;
using EnvDTE;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell;

namespace Coco
{
	/// <summary>
	/// The add-in's messages in the Error List of Visual Studio
	/// </summary>
	public class ErrorList
	{
		/// <summary>
		/// Visual Studio has one Error List, so every ErrorList shares its tasks
		/// </summary>
		public static List<ErrorTask> Tasks = new List<ErrorTask> ();

		/// <summary>
		/// Adds a message for the item's file; line and column count from 1, the Error List's from 0
		/// </summary>
		public void AddError (Project project, ProjectItem item, String message, TaskErrorCategory category, int line, int column)
		{
			ErrorTask task = new ErrorTask ();
			task.Document = item.get_FileNames (1);
			task.Text = message;
			task.ErrorCategory = category;
			task.Line = line - 1;
			task.Column = column - 1;
			Tasks.Add (task);
		}

		public void ClearErrors (String file)
		{
			Tasks.RemoveAll (task => task.Document == file);
		}

		public void ClearErrors ()
		{
			Tasks.Clear ();
		}
	}
}
