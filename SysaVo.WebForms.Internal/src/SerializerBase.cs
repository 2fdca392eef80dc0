using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// Shared state of the persisters: the style, the file header values, the main object's
	/// assembly and namespace (types from it are written without an assembly name) and the
	/// assemblies that types from other assemblies are resolved against.
	/// </summary>
	public abstract class SerializerBase
	{
		private PersistableStyle style;
		private int fileContents;
		private int fileVersion;
		private SerializationType serializationType;
		private Assembly mainAssembly;
		private string mainAssemblyName;
		private string mainNamespace;
		private Dictionary<string, AssemblyName> references;

		protected SerializerBase()
		{
			references = new Dictionary<string, AssemblyName>(StringComparer.OrdinalIgnoreCase);
		}

		public PersistableStyle Style
		{
			get { return style; }
			set { style = value; }
		}

		public int FileContents
		{
			get { return fileContents; }
			set { fileContents = value; }
		}

		public int FileVersion
		{
			get { return fileVersion; }
			set { fileVersion = value; }
		}

		public SerializationType SerializationType
		{
			get { return serializationType; }
			protected set { serializationType = value; }
		}

		public Assembly MainAssembly
		{
			get { return mainAssembly; }
		}

		/// <summary>
		/// The simple name of the main assembly; a reader sets it to the name found in the stream.
		/// </summary>
		public string MainAssemblyName
		{
			get { return mainAssemblyName; }
			set { mainAssemblyName = value; }
		}

		public string MainNamespace
		{
			get { return mainNamespace; }
		}

		/// <summary>
		/// Records the main object's assembly and namespace; a reader started without a main
		/// object (a config file) has neither.
		/// </summary>
		protected void Start(object mainObject)
		{
			if (mainObject == null)
				return;
			Type type = mainObject.GetType();
			mainAssembly = type.Assembly;
			mainAssemblyName = mainAssembly.GetName().Name;
			mainNamespace = type.Namespace;
		}

		public void AddAssemblyReference(AssemblyName assemblyName)
		{
			references[assemblyName.Name] = assemblyName;
		}

		public void AddAssemblyReference(string name, Version version)
		{
			AssemblyName assemblyName = new AssemblyName(name);
			assemblyName.Version = version;
			references[name] = assemblyName;
		}

		/// <summary>
		/// Passed to GetUninitializedObject for objects of other assemblies: their assembly is
		/// remembered, so later types from it resolve by simple name.
		/// </summary>
		protected void CreateObjectDelegate(object sender, EventArgs e)
		{
			if (sender == null)
				return;
			AssemblyName name = sender.GetType().Assembly.GetName();
			if (!references.ContainsKey(name.Name))
				references.Add(name.Name, name);
		}

		/// <summary>
		/// Finds an assembly by name: an added reference first, then one already loaded, then the
		/// loader.
		/// </summary>
		protected Assembly ResolveAssembly(string name, bool throwOnError)
		{
			AssemblyName assemblyName;
			string simpleName = new AssemblyName(name).Name;
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (string.Equals(loaded.GetName().Name, simpleName, StringComparison.OrdinalIgnoreCase))
					return loaded;
			}
			try
			{
				if (references.TryGetValue(simpleName, out assemblyName))
					return Assembly.Load(assemblyName);
				return Assembly.Load(name);
			}
			catch (Exception)
			{
				if (throwOnError)
					throw;
				return null;
			}
		}

		/// <summary>
		/// Maps the namespace of a type written by the desktop build of this library to the one it
		/// has here.
		/// </summary>
		public static string ResolveNamespace(string ns)
		{
			const string desktop = "SysaVo.WinForms";
			if (ns != null && ns.StartsWith(desktop, StringComparison.Ordinal))
				return "SysaVo.WebForms" + ns.Substring(desktop.Length);
			return ns;
		}

		protected static Type GetTypeFromAssembly(Assembly assembly, string typeName)
		{
			if (typeName == null)
				return null;
			Type type = assembly != null ? assembly.GetType(typeName) : null;
			if (type == null)
				type = Type.GetType(typeName);
			if (type == null && assembly != null)
				type = assembly.GetType(ResolveNamespace(typeName));
			return type;
		}

		/// <summary>
		/// Creates an object to read into: through its parameterless constructor (public or not)
		/// when it has one, otherwise without running a constructor. createDelegate, when given,
		/// is called with the new object.
		/// </summary>
		public static object GetUninitializedObject(Type type, EventHandler createDelegate, Assembly mainAssembly)
		{
			object instance;
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				instance = Activator.CreateInstance(type, true);
			else
				instance = FormatterServices.GetUninitializedObject(type);
			if (createDelegate != null)
				createDelegate(instance, EventArgs.Empty);
			return instance;
		}

		/// <summary>
		/// Types written as a single text value rather than as an element with members.
		/// </summary>
		protected static bool IsBuiltInType(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
				|| type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(Color);
		}

		/// <summary>
		/// Accepts colour names, "#RRGGBB"/"#AARRGGBB" and "r, g, b" lists.
		/// </summary>
		protected static Color StringToColor(string s)
		{
			return (Color)new ColorConverter().ConvertFromInvariantString(s.Trim());
		}

		public static string DefaultFontName
		{
			get { return "Microsoft Sans Serif"; }
		}

		public static Font DefaultFont()
		{
			return new Font(DefaultFontName, 8f);
		}
	}
}
