// A stand-in for Visual Studio, which cannot run here: it loads the add-in with one solution whose
// one project holds FOLDER's files, all open, raises the events that the commands name and prints
// what Visual Studio would show. dotnet run --project stubs/VisualStudio -- FOLDER COMMAND...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EnvDTE;
using EnvDTE80;
using Extensibility;

namespace VisualStudio
{
	// answers the calls to an EnvDTE interface from its members: values, functions and event handlers
	public class Fake : DispatchProxy
	{
		public Dictionary<string, object> Members = new Dictionary<string, object> ();

		public static T Make<T> (params object[] members)
		{
			T proxy = DispatchProxy.Create<T, Fake> ();
			for (int i = 0; i < members.Length; i += 2)
				((Fake) (object) proxy).Members[(string) members[i]] = members[i + 1];
			return proxy;
		}

		public static void Raise (object source, string name, params object[] args)
		{
			(((Fake) source).Members.GetValueOrDefault (name) as Delegate)?.DynamicInvoke (args);
		}

		protected override object Invoke (MethodInfo method, object[] args)
		{
			string name = method.Name;
			if (name.StartsWith ("add_") || name.StartsWith ("remove_"))
			{
				name = name.Substring (name.IndexOf ('_') + 1);
				Delegate handlers = Members.GetValueOrDefault (name) as Delegate;
				Members[name] = method.Name.StartsWith ("add_") ? Delegate.Combine (handlers, (Delegate) args[0]) : Delegate.Remove (handlers, (Delegate) args[0]);
				return null;
			}
			// A member not given to Make throws KeyNotFoundException here, while Visual Studio's
			// objects answer every member of their interface.
			object value = Members[name.StartsWith ("get_") ? name.Substring (4) : name];
			return value is Func<object[], object> call ? call (args) : value;
		}
	}

	public class Studio
	{
		public Coco.CocoPlugin Plugin = new Coco.CocoPlugin ();
		TextWriter output;
		String folder;
		Project project = Fake.Make<Project> ();
		List<ProjectItem> rootItems = new List<ProjectItem> ();
		Dictionary<String, ProjectItem> items = new Dictionary<String, ProjectItem> ();
		Dictionary<ProjectItem, List<ProjectItem>> owners = new Dictionary<ProjectItem, List<ProjectItem>> ();
		Dictionary<String, Document> documents = new Dictionary<String, Document> ();
		DocumentEvents docEvents = Fake.Make<DocumentEvents> ();
		ProjectItemsEvents projectEvents = Fake.Make<ProjectItemsEvents> ();
		SolutionEvents solutionEvents = Fake.Make<SolutionEvents> ();

		public Studio (String folder, TextWriter output)
		{
			this.folder = Path.GetFullPath (folder);
			this.output = output;
			((Fake) (object) project).Members["ProjectItems"] = Items (rootItems, this.folder);
			foreach (String file in Directory.GetFiles (this.folder, "*", SearchOption.AllDirectories))
				Open (file);
			Events2 events = Fake.Make<Events2> ("DocumentEvents", docEvents, "ProjectItemsEvents", projectEvents, "SolutionEvents", solutionEvents);
			Array custom = new object[0];
			// The add-in instance is passed as null, where Visual Studio passes the AddIn object.
			Plugin.OnConnection (Fake.Make<DTE2> ("Documents", Fake.Make<Documents> ("GetEnumerator", Call (a => documents.Values.ToList ().GetEnumerator ())), "Events", events), ext_ConnectMode.ext_cm_Startup, null, ref custom);
		}

		static Func<object[], object> Call (Func<object[], object> function)
		{
			return function;
		}

		ProjectItems Items (List<ProjectItem> list, String path)
		{
			if (Directory.Exists (path))
				foreach (String entry in Directory.GetFileSystemEntries (path).Order ())
					Add (list, entry);
			return Fake.Make<ProjectItems> ("GetEnumerator", Call (a => list.ToList ().GetEnumerator ()), "AddFromFile", Call (a =>
			{
				output.WriteLine ("nested {0} under {1}", a[0], path);
				return Add (list, (String) a[0]);
			}));
		}

		ProjectItem Add (List<ProjectItem> list, String path)
		{
			// FileNames gives the one path whatever index is asked for; in Visual Studio the
			// index, counted from 1, picks one of the item's files.
			ProjectItem item = Fake.Make<ProjectItem> ("Name", Path.GetFileName (path), "FileNames", path, "ContainingProject", project, "ProjectItems", Items (new List<ProjectItem> (), path));
			items[path] = item;
			owners[item] = list;
			list.Add (item);
			return item;
		}

		Document Open (String path)
		{
			Document doc = Fake.Make<Document> ("Name", Path.GetFileName (path), "Path", Path.GetDirectoryName (path) + Path.DirectorySeparatorChar,
				"ProjectItem", items.GetValueOrDefault (path) ?? Add (new List<ProjectItem> (), path), "Close", Call (a =>
				{
					documents.Remove (path);
					output.WriteLine ("closed {0}", path);
					return null;
				}));
			return documents[path] = doc;
		}

		// runs save, add or remove on FILE, relative to FOLDER, or removeproject or close
		public void Run (String command, String file)
		{
			String path = Path.Combine (folder, file ?? "");
			if (command == "save")
				Fake.Raise (docEvents, "DocumentSaved", documents.GetValueOrDefault (path) ?? Open (path));
			else if (command == "add")
				Fake.Raise (projectEvents, "ItemAdded", Add (rootItems, path));
			else if (command == "remove")
			{
				owners[items[path]].Remove (items[path]);
				Fake.Raise (projectEvents, "ItemRemoved", items[path]);
			}
			else if (command == "removeproject")
				Fake.Raise (solutionEvents, "ProjectRemoved", project);
			else if (command == "close")
				Fake.Raise (solutionEvents, "BeforeClosing");
		}

		public static void Main (String[] args)
		{
			Studio studio = new Studio (args[0], Console.Out);
			for (int i = 1; i < args.Length; i++)
				studio.Run (args[i], args[i] == "save" || args[i] == "add" || args[i] == "remove" ? args[++i] : null);
			foreach (Microsoft.VisualStudio.Shell.ErrorTask task in Coco.ErrorList.Tasks)
				Console.WriteLine ("{0} {1}({2},{3}): {4}", task.ErrorCategory, task.Document, task.Line + 1, task.Column + 1, task.Text);
		}
	}
}
