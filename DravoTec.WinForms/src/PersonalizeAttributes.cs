namespace DravoTec.WinForms;

using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.ComponentModel;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

/// <summary>
/// Specifies how to load/save the personalization file for the Chart object.
/// </summary>
[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class PersonalizeAttributes : IPersistable, IDisposable
{
	const char TYPE_SYSTEM = 'S';
	const char TYPE_LOCAL = 'L';

	Chart chart;
	string name;
	PersonalizeFlags flags;
	/// <summary>
	/// Holds the chart's template captured by SetAsDefault; CanRestore depends on this being
	/// non-null, and RestoreDefault closes and clears it.
	/// </summary>
	Stream defaultStream;
	string savedName = null;

	/// <summary>
	/// Initializes an instance of PersonalizeAttributes object.
	/// </summary>
	public PersonalizeAttributes()
	{
		flags = PersonalizeFlags.a;
	}

	internal PersonalizeAttributes(Chart chart) : this()
	{
		this.chart = chart;
	}
	#region IPersistable
	/// <summary>
	/// Used internally by DravoTec to serialize its data.
	/// </summary>
	/// <param name="saving"></param>
	/// <param name="persist"></param>
	void IPersistable.Serialize(bool saving, IPersistBase persist)
	{
		// use our information from persist to re-create/save this object
		persist.Serialize("Name", ref name);
		if ((persist.Flags & PersFlags.ExportToScript) != 0)
		{
			this.Serialize(persist, "AutoLoad", PersonalizeFlags.c, false);
			this.Serialize(persist, "AutoSave", PersonalizeFlags.d, false);
			this.Serialize(persist, "EnableRestore", PersonalizeFlags.e, true);
			this.Serialize(persist, "Enabled", PersonalizeFlags.g, true);
		}
		else
		{
			// Outside script export the whole flag set is persisted as one value, along with
			// savedName; script export writes each flag as its own named boolean instead.
			flags = (PersonalizeFlags)persist.Serialize((string)null, (Enum)flags, (Enum)PersonalizeFlags.a);
			persist.Serialize((string)null, ref savedName);
		}
	}
	#endregion

	/// <summary>
	/// Releases all resources used by this instance of PersonalizeAttributes.
	/// </summary>
	public void Dispose()
	{
		if (defaultStream != null)
			defaultStream.Close();
	}

	/// <summary>
	/// Reads the flag, lets persist write it or replace it when loading, then stores the result
	/// back, so one call covers both directions.
	/// </summary>
	private void Serialize(IPersistBase persist, string id, PersonalizeFlags flag, bool defaultValue)
	{
		bool f = ((flags & flag) != 0);
		persist.Serialize(id, ref f, defaultValue);
		this.SetFlag(flag, f);
	}

	internal PersonalizeFlags Flags
	{
		set { flags = value; }
		get { return flags; }
	}

	private void SetFlag(PersonalizeFlags bit, bool value)
	{
		if (value)
			flags |= bit;
		else
			flags &= ~bit;
	}

	string GetFilename()
	{
		string s = name;
		// Without a name the chart's UniqueID is used instead. A leading slash is dropped and the
		// remaining slashes become dots, so "/a/b" maps to "a.b.chf", a flat name in the store.
		if (string.IsNullOrEmpty(s))
			s = chart.UniqueID;
		else if (s[0] == '/')
			s = s.Substring(1);
		s = s.Replace("/", ".");
		s += ".chf";
		return s;
	}

	internal void AttachChart(Chart child)
	{
		this.chart = child;
	}

	/// <summary>
	/// Returns a textual description of current Personalize object state.
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		return "Personalization Attributes";
	}

	#region DravoTec Properties
	/// <summary>
	/// Gets or sets a name to use as an ID within the Personalize file.
	/// </summary>
	[System.ComponentModel.DefaultValue(null)]
	[NotifyParentProperty(true)]
	[EldevexDescription("PersonalizeAttributes.Name")]
	public string Name
	{
		get { return name; }
		set { name = value; }
	}

	/// <summary>
	/// Gets or sets whether to load personalize properties automatically.
	/// </summary>
	[System.ComponentModel.DefaultValue(false)]
	[NotifyParentProperty(true)]
	[EldevexDescription("PersonalizeAttributes.AutoLoad")]
	public bool AutoLoad
	{
		get { return ((flags & PersonalizeFlags.c) != 0); }
		set { this.SetFlag(PersonalizeFlags.c, value); }
	}

	/// <summary>
	/// Gets or sets whether to save personalizestate automatically.
	/// </summary>
	[System.ComponentModel.DefaultValue(false)]
	[NotifyParentProperty(true)]
	[EldevexDescription("PersonalizeAttributes.AutoSave")]
	public bool AutoSave
	{
		get { return ((flags & PersonalizeFlags.d) != 0); }
		set { this.SetFlag(PersonalizeFlags.d, value); }
	}

	/// <summary>
	/// Gets or sets whether to save default state before changing.
	/// </summary>
	[System.ComponentModel.DefaultValue(true)]
	[NotifyParentProperty(true)]
	[EldevexDescription("PersonalizeAttributes.EnableRestore")]
	public bool EnableRestore
	{
		get { return ((flags & PersonalizeFlags.e) != 0); }
		set { this.SetFlag(PersonalizeFlags.e, value); }
	}

	/// <summary>
	/// Gets whether the chart is able to restore default state.
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public bool CanRestore
	{
		get { return (this.defaultStream != null); }
	}

	/// <summary>
	/// Gets or sets whether to enable personalization.
	/// </summary>
	[System.ComponentModel.DefaultValue(true)]
	[NotifyParentProperty(true)]
	[EldevexDescription("PersonalizeAttributes.Enabled")]
	public bool Enabled
	{
		get { return ((flags & PersonalizeFlags.g) != 0); }
		set { this.SetFlag(PersonalizeFlags.g, value); }
	}

	/// <summary>
	/// Restores the default properties.
	/// </summary>
	public void RestoreDefault()
	{
		if (!CanRestore)
			return;
		// The stream was left positioned at its end by Export, so it is rewound before importing.
		this.defaultStream.Position = 0;
		this.chart.Import(FileFormat.BinaryTemplate, this.defaultStream);
		// Restoring consumes the saved default: the stream is closed and cleared, so a second call
		// does nothing until SetAsDefault runs again.
		this.chart.ClearRestoreFlag();
		this.defaultStream.Close();
		this.defaultStream = null;
		this.savedName = null;
	}

	/// <summary>
	/// Save all properties of the original Chart instance in  memory.
	/// </summary>
	public void SetAsDefault()
	{
		if (this.defaultStream == null)
			this.defaultStream = new MemoryStream();
		else
			this.defaultStream.Position = 0;
		this.chart.Export(FileFormat.BinaryTemplate, this.defaultStream);
		this.chart.ClearRestoreFlag();
		this.chart.RepaintFor(RepaintFlags.Personalize);
	}

	/// <summary>
	/// Saves all properties of the Chart instance to a .chf file
	/// with a name identifier in IsolatedStorage.
	/// </summary>
	/// <returns></returns>
	public bool Save()
	{
		IsolatedStorageFile userStore;
		try
		{
			userStore = IsolatedStorageFile.GetUserStoreForDomain();
		}
		catch (IsolatedStorageException)
		{
			return false;
		}
		string fileName = this.GetFilename();
		try
		{
			// The old file is removed first so that CreateNew below does not fail because it
			// already exists; a failed delete, for example when there is no file, is ignored.
			userStore.DeleteFile(fileName);
		}
		catch (IsolatedStorageException)
		{
		}
		bool succeded = true;
		try
		{
			IsolatedStorageFileStream iss = new IsolatedStorageFileStream(fileName,
				FileMode.CreateNew, userStore);
			
			// Only IsolatedStorageException counts as a failure here. Other exceptions from Export
			// pass to the caller and leave the stream and the store open.
			this.chart.Export(FileFormat.BinaryTemplate, iss);
			iss.Close();
		}
		catch (IsolatedStorageException)
		{
			succeded = false;
		}
		userStore.Close();
		return succeded;
	}

	/// <summary>
	/// Loads the properties of the Chart instance from the .chf file in the IsolatedStorage.
	/// </summary>
	/// <returns></returns>
	public bool Load()
	{
		IsolatedStorageFile userStore;
		try
		{
			userStore = IsolatedStorageFile.GetUserStoreForDomain();
		}
		catch (IsolatedStorageException)
		{
			return false;
		}
		bool succeded = true;
		try
		{
			IsolatedStorageFileStream iss = new IsolatedStorageFileStream(this.GetFilename(),
				FileMode.Open, userStore);
			// Importing the template can overwrite this object's flags, so they are saved first
			// and put back afterward, keeping settings such as AutoLoad and AutoSave.
			PersonalizeFlags tempflags = this.flags;
			this.chart.Import(FileFormat.BinaryTemplate, iss);
			this.flags = tempflags;
			iss.Close();
		}
		catch (IsolatedStorageException)
		{
			succeded = false;
		}
		catch (FileNotFoundException)
		{
			succeded = false;
		}
		userStore.Close();
		return succeded;
	}
	#endregion
}
