/*
 * Computes statistical results over a chart's data and draws studies, such as control limits, and
 * a legend box on the chart. Attach checks the license, adds the legend bar and a toolbar command,
 * runs a first calculation and subscribes to the chart's command and highlight events; attaching
 * null undoes all of this. Each data change goes through CalcOnChange into Calculate, which
 * analyses the data into a CalculatorMulti, refreshes studies and legend, repaints and raises
 * DataChanged. calcMultiTemp holds results from the raw data and is the instance that gets
 * persisted, while calcMulti is what Calculators exposes; CalcOnVisiblity can replace calcMulti
 * with a separate result over the visible data. Painting goes to the studies, and mouse input goes
 * to an optional handler.
 */
using System;
using System.IO;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Reflection;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Main component class.
	/// </summary>
	[ToolboxItem(typeof(StatisticalToolBoxItem)), Designer(typeof(LinkedExtensionDesigner)), DefaultProperty("Chart")]
	public class Statistics : Component, IExtensionX, IDataX, IMouseX, IPaintX, IPersistable, IRequiresAmbient, IDisposable, ILinkedExtension
	{
		/// <summary>
		/// Build number written as "_Build"; while Serialize runs, the persist base's FileVersion
		/// is switched to it, so nested objects see this component's format number rather than the
		/// chart file's.
		/// </summary>
		const int Serialization = 2;

#region private variables

		/// <summary>
		/// The host container; assigned only after the license check passes in Attach, and cleared
		/// by DetachChart.
		/// </summary>
		IContainerX container;
		IAmbient ambient;
		LegendBox legendBox;
		Chart chart;
		bool sampleData = true;
		StudiesCollection studies;
		int confidence = 95;
		int selectedSeries;
		/// <summary>
		/// First command id reserved from the chart's command collection; StatisticsCommandId
		/// values are offsets from it, and 0 means no command is reserved.
		/// </summary>
		int baseCommand;
		/// <summary>
		/// Non-null only while the command is registered; AttachToolBar, DetachToolBar and
		/// CommandUI do nothing while it is null.
		/// </summary>
		CommandCollection commands;
		Galleries galleries;
		/// <summary>
		/// calcMultiTemp is exposed as CalculatorsRaw and calcMulti as Calculators. CalcOnChange
		/// and CalcCurrent make both refer to one object, while CalcOnVisiblity gives calcMulti its
		/// own.
		/// </summary>
		CalculatorMulti calcMulti, calcMultiTemp;
		System.Globalization.CultureInfo culture;
		System.Resources.ResourceSet resources;
		Axis axis;
		/// <summary>
		/// Passed to every analysis; set by the Freeze property and by LoadState, and persisted
		/// only when the file contents include data.
		/// </summary>
		bool freeze = false;
		/// <summary>
		/// Receives the mouse events forwarded by the IMouseX members; while it is null, every
		/// mouse event is reported as unhandled.
		/// </summary>
		IMouseX mouseHandler = null;

		/// <summary>
		/// Set when deserialization binds to a data object, so that the next Attach rebinds the
		/// galleries to the chart's existing extensions and registers the commands at once; Attach
		/// clears it afterwards.
		/// </summary>
		bool restoredBySerializer = false, autoSelectSeries = true;

		private CommandUIEventHandler CommandUIHandler;
		private EventHandler dataChangedHandler;
		private StudyChangedEventHandler studyChangedHandler;

		private HighlightEventHandler HighlightEvent;
#endregion

		public Statistics()
		{
			galleries = new Galleries();
			sampleData = true;
			confidence = 95;
			selectedSeries = -1;
			this.mouseHandler = null;

			// Both references start on one shared calculator, so Calculators and CalculatorsRaw
			// agree until CalcOnVisiblity splits them.
			calcMultiTemp = calcMulti = new CalculatorMulti();
			// The delegates are created once and kept, so that DetachChart can unsubscribe the
			// same instances Attach subscribed.
			HighlightEvent = new HighlightEventHandler(OnHighlight);
			CommandUIHandler = new CommandUIEventHandler(OnCommandUI);
			restoredBySerializer = false;
			autoSelectSeries = true;
		}

		#region Dispose
		void IDisposable.Dispose()
		{
			if (legendBox != null)
			{
				legendBox.Dispose();
				legendBox = null;
			}

			chart = null;
			container = null;
		}

		#endregion

		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			this.ambient = ambient;
		}

		ExtensionInfo IExtensionX.ExtensionInfo
		{
			get
			{
				ExtensionInfo i= new ExtensionInfo();
				i.Name="Statistical";
				i.ActionText="Configure Statistics";
				i.Version = 7;
				i.WizardPages = "DravoTec.Statistical";
				return i;
			}
		}

		bool IExtensionX.Attach(IContainerX container)
		{
			// A null container means detach: everything Attach set up is torn down and false is
			// returned.
			if (container == null) // detach
			{
				DetachChart(); 
				return false;
			}

			// Throws LicenseException on an invalid license before container or chart is assigned.
			Check(container);
			this.container = container;
			// A container that is not a Chart is stored, but it gets no toolbar, legend,
			// calculation or event wiring.
			chart = container as Chart;

			if (chart != null)
			{
				// Returns at once while commands is null, as after construction or DetachChart; in
				// that case the toolbar button comes later from InitializeCommands.
				AttachToolBar();

				if (legendBox != null)
					container.AddBar(legendBox, false);

				if (legendBox != null)
					legendBox.Set(this);

				// Runs a first analysis, so studies and legend have results before the first
				// paint.
				CalcOnChange();

				// Without a bound deserialization the galleries attach normally. After one, they
				// rebind to the chart's restored extensions and the commands are registered here.
				if (!restoredBySerializer)
				{
					galleries.Attach(this);
				}
				else
				{
					galleries.Attach(chart.Extensions, this);
					InitializeCommands(chart.Commands);
					restoredBySerializer = false;
				}

				chart.InternalCommand += this.CommandUIHandler;
				((IHighlightManager)chart.Highlight).Highlighted += this.HighlightEvent;
			}

			if (ambient != null)
			{
				ambient.Repaint(RepaintFlags.RePaint);
			}

			return true;
		}

		/// <summary>
		/// Undoes Attach. DetachToolBar needs both chart and commands, so it must run before those
		/// fields are cleared at the end.
		/// </summary>
		void DetachChart()
		{
			if (chart != null)
			{
				DetachToolBar();

				if (studies != null)
					studies.DetachAll();

				if (legendBox != null)
				{
					container.RemoveBar(legendBox);
					Repaint();
				}

				chart.InternalCommand -= this.CommandUIHandler;
				((IHighlightManager)chart.Highlight).Highlighted -= this.HighlightEvent;
			}

			this.container = null;
		    this.baseCommand = 0;
		    this.commands = null;
		    this.chart = null;
		}

		/// <summary>
		/// Clears any earlier chart and container references before throwing, so the component is
		/// left detached.
		/// </summary>
		void Check(IContainerX cont)
		{
			string error;

			LicenseTypes lt = cont.CheckExtension("Statistical", out error);
			if ((lt & LicenseTypes.Invalid) != 0)
			{
				this.container = null;
				this.chart = null;
			
				throw new LicenseException(this.GetType(), this, error);
			}
		}

		bool IExtensionX.InitializeCommands(CommandCollection coll)
		{
			InitializeCommands(coll);
			return false;
		}

		/// <summary>
		/// A first element starting with 'L' yields the legend box, which is created if needed. 'S'
		/// yields the study at the index parsed from the second element, and int.Parse throws if
		/// that element is not a number. Anything else gives null.
		/// </summary>
		IUIObject IExtensionX.GetUIObjectFromString(string[] arr)
		{
			switch(arr[0][0])
			{
				case 'L':
					return this.LegendBox;

				case 'S':
					int idx = int.Parse(arr[1]);
					return this.studies[idx] as IUIObject;

				default:
					break;
			}
			return null;
		}

		private bool InitializeCommands(CommandCollection coll)
		{
			// The equality test stops a second call with the same collection from reserving
			// another id and adding a duplicate command.
			if (chart == null || commands == coll)
				return false;

			ICommandCollection col = coll;
			commands = coll;

			// Only one id is reserved, for the legend box command; GetCommandID and OnCommandUI
			// convert between it and StatisticsCommandId offsets.
			baseCommand = col.ReserveCommands(1);

			Command command = new Command(baseCommand);
			coll.Add(command);

			command.Text = GetResourceString("legendbox");
			command.Style |= CommandStyles.AllowClicked;

			// Loaded from an embedded resource located through this type; it is disposed once
			// AppendImage has returned its index.
			Bitmap bmp = new Bitmap(typeof(Statistics), "res.Commands.png");
			command.ImageIndex = coll.AppendImage(bmp);
			bmp.Dispose();

			// The new command becomes a sub-command of the chart's Settings command, and
			// DetachToolBar removes it from there again.
			command = coll[(int)CommandId.Settings];

			command.SubCommands.Add(baseCommand);

			AttachToolBar();

			CommandUI();

			this.galleries.Register();
			return false;
		}

		/// <summary>
		/// Appends a button for the reserved command at the end of the toolbar and then restores
		/// the saved Dirty flag, so adding the button does not mark the toolbar modified.
		/// </summary>
		void AttachToolBar()
		{
			if (commands == null) return;

			bool bWasDirty = ((IToolBar)chart.ToolBar).Dirty;
			int idx = chart.ToolBar.Length;
			chart.ToolBar.Insert(idx, new ToolBarItem(baseCommand));
			((IToolBar)chart.ToolBar).Dirty = bWasDirty;
		}

		/// <summary>
		/// Reverses InitializeCommands and AttachToolBar by removing the sub-command entry, the
		/// toolbar button and the command itself. IgnoreDirty and the saved Dirty flag keep these
		/// removals from marking anything modified.
		/// </summary>
		void DetachToolBar()
		{
			if (commands == null) return;

			ICommandCollection col = commands;
			col.IgnoreDirty = true;

			Command cmd = commands[(int)CommandId.Settings];
						
			int idx = cmd.SubCommands.IndexOf(baseCommand);

			if (idx >= 0)
				cmd.SubCommands.RemoveAt(idx);

			// Remove from Tool Bar.
			bool bWasDirty = ((IToolBar)chart.ToolBar).Dirty;
			idx = -1;
            int len = chart.ToolBar.Length;
			// Linear search for the button that carries the reserved id; idx stays -1 if no such
			// button exists.
			for (int i = 0; i < len; ++i)
			{
				if (chart.ToolBar[i].CommandId == baseCommand)
				{
					idx = i;
					break;
				}
			}

			if (idx > 0)
				chart.ToolBar.RemoveAt(idx);

			((IToolBar)chart.ToolBar).Dirty = bWasDirty;

			col.Remove(baseCommand);
            col.IgnoreDirty = false;
			baseCommand = 0;
		}

		/// <summary>
		/// Reading LegendBox here creates the legend box, and adds it to the container's bars, if
		/// it does not exist yet.
		/// </summary>
		internal void CommandUI()
		{
			if (commands == null) return;

			Command cmd;
			cmd = commands[baseCommand];

			// The button is enabled only once at least one study exists; OnItemsChanged calls this
			// method again whenever the study count changes.
			cmd.Enabled = studies != null && studies.Count != 0;

			if (LegendBox != null)
				cmd.Checked = LegendBox.Visible;
		}

		/// <summary>
		/// Called when studies are added or removed: the legend-box command follows the study
		/// count, and the legend lays its rows out again.
		/// </summary>
		internal void OnItemsChanged()
		{
			CommandUI();

			if (legendBox != null)
				legendBox.SetValuesChanged(true);
		}

		internal void OnCommandUI(object o, CommandUIEventArgs e)
		{
			// Converts the global command id back to a StatisticsCommandId offset; ids outside
			// this component's range match no case and are ignored.
			int id = e.CommandId-baseCommand;
			switch((StatisticsCommandId)id)
			{
			case StatisticsCommandId.LegendBox:
			{
				// Toggles the legend box; the first toggle creates it.
				LegendBox.Visible = !LegendBox.Visible?true:false;
				break;
				
			}
			}
		}

		/// <summary>
		/// Mouse input is handled only by an installed handler; without one, the event is reported
		/// as unhandled.
		/// </summary>
		bool IMouseX.MouseDown(MouseEventArgs e)
		{
			return mouseHandler != null && mouseHandler.MouseDown(e);
		}


		bool IMouseX.MouseUp(MouseEventArgs e)
		{
			return mouseHandler != null && mouseHandler.MouseUp(e);
		}


		bool IMouseX.MouseMove(MouseEventArgs e)
		{
			return mouseHandler != null && mouseHandler.MouseMove(e);
		}

		bool IPaintX.PaintBackground(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			return false;			
		}

		bool IPaintX.PaintBefore(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			// Every visible study gets to paint, because |= does not short-circuit; the result is
			// true if any of them returned true.
			bool v = false;
			if (studies != null)
			{
				foreach (IStudy dr in studies)
				{
					if (dr.Visible)
						v |= dr.PaintBefore(gx, r,printing, logX, logY);
				}
			}

			return v;
		}


		bool IPaintX.PaintAfter(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			bool v = false;
			if (studies != null)
			{
				foreach (IStudy dr in studies)
				{
					if (dr.Visible)
						v |= dr.PaintAfter(gx, r,printing, logX, logY);
				}
			}

			return v;
		}

		bool IPaintX.PaintRecalc(IGraphicsEx gx, Rectangle r, bool printing)
		{
			return false;
		}


		/// <summary>
		/// Every change of chart data triggers a full recalculation from the raw data; false is
		/// returned in every case.
		/// </summary>
		bool IDataX.DataChanged()
		{
			CalcOnChange();
			return false;
		}

		/// <summary>
		/// Reads or writes depending on store. FileVersion is switched to this component's build
		/// number for the duration and restored at the end.
		/// </summary>
		void IPersistable.Serialize(bool store, IPersistBase persistBase)
		{
			int serialization = Serialization;
			int fileVersion = persistBase.FileVersion;
			persistBase.Serialize("_Build", ref serialization, Serialization);
			persistBase.FileVersion = serialization;
			FileContents flags = (FileContents)persistBase.FileContents;
			galleries	= (Galleries)persistBase.Serialize("Galleries", galleries, null, ObjFlags.Serialize);
			studies		= (StudiesCollection)persistBase.Serialize("Studies", studies, null, ObjFlags.Serialize|ObjFlags.ExcludeDataChanged|ObjFlags.NonBrowsable);
			legendBox	= (LegendBox)persistBase.Serialize("LegendBoxObj", legendBox, null, ObjFlags.Serialize);
			persistBase.Serialize("SampleData", ref sampleData, true);

			persistBase.Serialize("Confidence", ref confidence, 95);
			persistBase.Serialize("SelectedSeries", ref selectedSeries, -1);
			persistBase.Serialize("AutoSelectSeries", ref autoSelectSeries, true);
			// Values tied to data are handled only when the file contents include data; otherwise
			// freeze and the calculators keep their current values.
			if ((flags & FileContents.Data) != 0)
			{
				persistBase.Serialize("Freezed", ref freeze, false);
				if (freeze)
				{
					// While frozen, the whole calculator object is persisted; otherwise only its
					// ignored series list is read or written.
					calcMultiTemp	= (CalculatorMulti)persistBase.Serialize("Calculators", calcMultiTemp, null, ObjFlags.Serialize|ObjFlags.ExcludeDataChanged);
				}
				else
				{
					int[] temp = calcMultiTemp.IgnoredSeries;
					temp = (int[])persistBase.Serialize("IgnoredSeries", temp, null, ObjFlags.Skip);
					calcMultiTemp.IgnoredSeries = temp;
				}
			}

			// After loading, both calculator references point at the loaded object and the command
			// id is cleared, because InitializeCommands reserves ids anew.
			if (!store)
			{
				// A load that binds to a data object defers gallery binding and command
				// registration to the next Attach.
				if ((persistBase.Flags & PersFlags.BindToDataObject) != 0)
				{
					this.restoredBySerializer = true;
				}

				calcMulti = calcMultiTemp;
				baseCommand = 0;
			}

			persistBase.FileVersion = fileVersion;
		}

		/// <summary>
		/// Shared by the recalculation paths. It analyses into the given calculator using the
		/// current sampleData and freeze flags, then updates studies and legend and requests a
		/// repaint. DataChanged is raised last, after all of that has been issued.
		/// </summary>
		void Calculate(CalculatorMulti multi, IData data)
		{
			IData cd = chart?.Data;
			multi.Analyse(data, sampleData, freeze);

			if (studies != null)
				studies.UpdateAll();

			if (legendBox != null)
			{
				legendBox.SetValuesChanged(true);
			}

			Repaint();
			OnDataChanged(EventArgs.Empty);
		}

		internal void CalcOnChange()
		{
			// The cast throws if the container does not implement IDualData; a null container
			// gives null data.
			IDataEx data = ((IDualData)container)?.RawData;

			Calculate(calcMultiTemp, data);
		        // Points Calculators at the freshly analysed raw results as well.
		        this.calcMulti = this.calcMultiTemp;  
		}

		/// <summary>
		/// Analyses Data, not RawData, into a new calculator, then copies the Usl and Lsl values
		/// from the raw calculators pairwise by index. Example: with 3 raw and 2 new calculators,
		/// only indexes 0 and 1 receive values.
		/// </summary>
		internal void CalcOnVisiblity()
		{
			calcMulti = new CalculatorMulti();

			IDataEx data = ((IDualData)container)?.Data;

			Calculate(calcMulti, data);

			int cnt = Math.Min(calcMulti.Count, calcMultiTemp.Count);		

			for(int i = 0; i < cnt; i++)
			{
				calcMulti[i].Usl = calcMultiTemp[i].Usl;
				calcMulti[i].Lsl = calcMultiTemp[i].Lsl;
			}
		}

		/// <summary>
		/// Switches Calculators back to the raw results without reanalysing, then refreshes the
		/// studies.
		/// </summary>
		internal void CalcCurrent()
		{
			calcMulti = calcMultiTemp;

			if (studies != null)
				studies.UpdateAll();
		}

		#region properties

		internal Axis Axis
		{
			get{ return axis; }
			set
			{ 
				// Every assignment refreshes all studies, even when the same axis is assigned
				// again.
				axis = value;

				if (studies != null)
					studies.UpdateAll();
			}
		}

		internal IAmbient Ambient
		{
			get { return ambient; }
		}

		internal IContainerX ContainerX
		{
			get { return container; }
		}

		internal IMouseX MouseHandler
		{
			get { return mouseHandler; }
			set { mouseHandler = value; }
		}

        #region localisation

        /// <summary>
        /// Resource lookup uses the culture field when it is set, otherwise the UI culture. The
        /// public Culture property instead falls back to the chart's culture and then to
        /// CurrentCulture.
        /// </summary>
        private CultureInfo CultureResource
        {
            get
            {
                return this.culture ?? CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Prefixes the base name with this type's namespace; for example, "StringTable" becomes
        /// "DravoTec.WinForms.Statistical.StringTable".
        /// </summary>
        internal static string GetResourceName(string baseName)
        {
            return typeof(Statistics).Namespace + "." + baseName;
        }

        private static ResourceManager CreateResourceManager(string baseName, Type resourceSource)
        {
            return new ResourceManager(GetResourceName(baseName), typeof(Statistics).Assembly, resourceSource);
        }

        private System.Resources.ResourceSet CreateResourceSet(string baseName, Type resourceSource)
        {
            ResourceSet resourceSet;

            ResourceManager resMgr = CreateResourceManager(baseName, resourceSource);
            // Creates the resource set if needed and falls back through parent cultures.
            resourceSet = resMgr.GetResourceSet(CultureResource, true, true);

            return resourceSet;
        }

        private void LoadStringResources()
        {
            if (resources == null)
            {
                resources = CreateResourceSet("StringTable", null);
            }
        }

        /// <summary>
        /// Loads the string table on first use; the Culture setter clears it, so the next call
        /// loads strings for the new culture.
        /// </summary>
        internal string GetResourceString(string name)
        {
            if (resources == null)
            {
                LoadStringResources();
            }
            return resources.GetString(name);
        }
        #endregion

		internal void Repaint()
		{
			if (ambient != null)
				ambient.Repaint(RepaintFlags.RePaint);
		}

		#region events

		public event System.EventHandler DataChanged
		{
			// Synchronized accessors lock on this instance while a handler is combined or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.dataChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.dataChangedHandler -= value;
			}
		}

		public event StudyChangedEventHandler StudyChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.studyChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.studyChangedHandler -= value;
			}
		}

		/// <summary>
		/// Raises the DataChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnDataChanged(EventArgs e)
		{
			// Calculate calls this after every analysis.
			if (dataChangedHandler != null)
			{
				dataChangedHandler(this, e);			
			}
		}

		/// <summary>
		/// Raises the StudyChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnStudyChanged(StudyChangedEventArgs e)
		{
			if (studyChangedHandler != null)
			{
				studyChangedHandler(this, e);			
			}

			// Any study change also marks the attached container dirty.
			if (ContainerX != null)
				ContainerX.SetDirty();
		}
		#endregion

		#endregion

		/// <summary>
		/// Decrements the index once for each ignored entry below it and returns -1 if viewIndex is
		/// itself ignored. The scan stops at the first larger entry, so the list is expected in
		/// ascending order. Example with ignored {1, 5}: 0 gives 0, 3 gives 2, 5 gives -1, 7 gives
		/// 5.
		/// </summary>
		internal int ViewToOriginal(int viewIndex)
		{
			var indexes = IgnoredSeries;
		    int origIndex = viewIndex;

			if (indexes != null)
			{
			    for (int i = 0; i < indexes.Length; i++)
			    {
			        if (indexes[i] == viewIndex)
			        {
			            origIndex = -1;
			            break;
			        }
			        else if (indexes[i] > viewIndex)
			        {
			            break;
			        }

			        origIndex--;
			    }
			}

			return origIndex;
		}

		/// <summary>
		/// True when the chart's gallery attributes come from this assembly, which means one of
		/// this component's galleries is shown.
		/// </summary>
		private bool IsVisible()
		{
			if (chart != null)
			{
				return chart.GalleryAttributes.GetType().Assembly == this.GetType().Assembly;
			}
			return false;
		}

		#region Public Properties

		/// <summary>
		/// Retrieves or sets the Chart this component is attached to.
		/// </summary>
		[Browsable(false)]
		public Chart Chart
		{
			get
			{
				return chart;
			}
			set
			{
				// If the old chart was showing one of these galleries, it falls back to Bar; then
				// the galleries and this extension leave its extension list. The new chart gets
				// both added, and the galleries are registered.
				if (chart != value)
				{
					if (chart != null)
					{
						if (IsVisible())
							this.chart.Gallery = DravoTec.WinForms.Gallery.Bar;

						galleries.Remove(chart.Extensions);
						chart.Extensions.Remove(this);
					}

					if (value != null)
					{
						value.Extensions.Add(this);
						galleries.Add(value.Extensions);
						galleries.Register();
					}
				}
			}
		}

		/// <summary>
		/// Gallery settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Galleries Gallery
		{
			get
			{
				return galleries;
			}
		}

		/// <summary>
		/// Legend box of the component.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LegendBox LegendBox
		{
			get
			{
				// Casting to object forces a reference comparison, so any equality operator
				// overloaded on LegendBox is bypassed.
				if ((object)legendBox == null)
				{
					legendBox = new LegendBox(this);
					if(ContainerX!=null)
						ContainerX.AddBar(legendBox, false);
				}
				return legendBox;
			}
		}

		/// <summary>
		/// Use sample data.
		/// </summary>
		[DefaultValue(true)]
		public bool SampleData
		{
			get
			{
				return sampleData;
			}
			set
			{
				sampleData = value;
				// The raw calculator gets the same setting; Calculate also passes the field to
				// each analysis.
				if (calcMultiTemp != null)
				{
					calcMultiTemp.SampleData = sampleData;
				}
			}
		}

		/// <summary>
		/// Collection of studies, e.g. control limits
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(StudiesCollectionEditor), typeof(UITypeEditor))]
		public StudiesCollection Studies
		{
			get
			{
				// Created on first read; until then studies stays null, which painting, updating
				// and command state all treat as having no studies.
				if (studies == null)
					studies = new StudiesCollection(this);
				return studies;
			}
		}
		/// <summary>
		/// Confidence level for studies
		/// </summary>
		[DefaultValue(95)]
		public int Confidence
		{
			get
			{
				return confidence;
			}
			set
			{
				// Every assignment refreshes all studies; the value is stored exactly as given.
				confidence = value;

				if (studies != null)
					studies.UpdateAll();
			}
		}


		#region for runtime use
		/// <summary>
		/// index (0-based) of selected series by user
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedSeries
		{
			get
			{
				return selectedSeries;
			}
			set
			{
				// Only the legend is refreshed; -1 means no series is selected, as set by
				// OnHighlight.
				selectedSeries = value;

				if (legendBox != null)
					legendBox.SetValuesChanged(true);
			}
		}
		#endregion

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				if (culture != null)
					return culture;

				if (chart != null)
					return chart.Culture;

				return CultureInfo.CurrentCulture;
			}
			set
			{
				culture = value;
				// Dropping the cached resources makes the next GetResourceString call load strings
				// for the new culture.
				resources = null;

				if (commands == null)
					return;

				Command cmd;
				cmd = commands[baseCommand];
				cmd.Text = GetResourceString("legendbox");

				// If the chart shows one of these galleries, it is switched to Bar while the
				// galleries are removed and re-added, and its attributes are restored afterwards.
				// Attributes from another assembly are not touched.
				object gAttr = chart.GalleryAttributes;

				if (gAttr.GetType().Assembly == this.GetType().Assembly)
					chart.Gallery = DravoTec.WinForms.Gallery.Bar;
				else
					gAttr = null;

				galleries.Remove(chart.Extensions);
				galleries.Add(chart.Extensions);

				if (gAttr != null)
					chart.GalleryAttributes = gAttr;
			}
		}

		/// <summary>
		/// Retrieves the control limits calculators.
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CalculatorMulti Calculators
		{
			// The same object as CalculatorsRaw, except after CalcOnVisiblity.
			get{ return calcMulti; }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public CalculatorMulti CalculatorsRaw
		{
			get{ return calcMultiTemp; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Freeze
		{
			get { return freeze; }
			set
			{
				// Each assignment recalculates at once, passing the new flag to the analysis.
				freeze = value;
				CalcOnChange();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int[] IgnoredSeries
		{
			get
			{
				return this.calcMultiTemp.IgnoredSeries;
			}
			set
			{
				// Each assignment recalculates immediately; ViewToOriginal reads this list and
				// expects it in ascending order.
				this.calcMultiTemp.IgnoredSeries = value;

				this.CalcOnChange();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public bool AutoSelectSeries
		{
			get
			{
				return autoSelectSeries;
			}
			set
			{
				autoSelectSeries = value;
			}
		}
		#endregion

		#region API
		/// <summary>
		/// Persists only the raw calculator state, in the container's binary format; a container
		/// must be attached.
		/// </summary>
		public void SaveState(Stream stream)
		{
			IPersistBase writer = container.CreateBinaryWriter(stream);
			((IPersistable)calcMultiTemp).Serialize(true, writer);
		}

		/// <summary>
		/// After loading, the component is frozen and recalculated, so the analysis runs with
		/// freeze set over the loaded calculator state.
		/// </summary>
		public void LoadState(Stream stream)
		{
			IPersistBase reader = container.CreateBinaryReader(stream);
			((IPersistable)calcMultiTemp).Serialize(false, reader);
			freeze = true;
			CalcOnChange();
		}

		/// <summary>
		/// Adds the offset to the reserved base id; before InitializeCommands, baseCommand is 0, so
		/// the offset itself is returned.
		/// </summary>
		public int GetCommandID(StatisticsCommandId id)
		{
			return (int)id+baseCommand;
		}
        #endregion

		#region designer
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializLegendBox()
		{
			// True once a legend box exists, whether it was created through LegendBox or by
			// deserialization.
			return legendBox != null;
		}
		#endregion

		#region highlight handling
		/// <summary>
		/// Highlighting a series point selects that series, with its index mapped through
		/// ViewToOriginal. Any other highlight, or the end of a highlight, sets the selection to
		/// -1. Nothing happens while AutoSelectSeries is off.
		/// </summary>
		private void OnHighlight(object sender, HighlightEventArgs e)
		{
			if (!autoSelectSeries)
				return;

			if ((e.Mode & HighlightModes.On) != 0)
			{
				SeriesPointInfo info = new SeriesPointInfo();
				if (e.Resolver.CanHighlight(HighlightType.SeriesPoint, info) == Highlightable.Yes)
				{
					this.SelectedSeries = this.ViewToOriginal(info.Series);
				}
				else
				{
					this.SelectedSeries = -1;
				}
			}
			else
			{
				this.SelectedSeries = -1;
			}
		}
		#endregion
	}
}
