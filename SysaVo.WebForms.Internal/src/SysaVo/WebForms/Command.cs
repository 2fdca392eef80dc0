/*
 * Represents one command of a command collection, holding its text, image, style, script, state
 * flags and a sub-command list that is created on first use. A command gets its values from a
 * packed binary table plus resource strings (LoadFromStream), from persisted name/value entries
 * (IPersistable.Load), or from its public setters. The setters and Load store values through a
 * PropertyManager slot, and LoadFromStream skips any field whose slot reports IsSet. While
 * attached (commands non-null), the command reports changes to its collection: Enabled and Visible
 * call OnCommandChange, Checked and Attach go through ProcessPush, and the other display setters
 * call AddStates. Save and Load walk the same entry names in the same order, and a position of
 * zero or less is persisted as the Pos entry alone.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.Drawing.Design;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Globalization;
using System.IO;
using System.Collections;
using System.Resources;

using System.Web.UI.Adapters;

using SysaVo.WebForms.Internal;


namespace SysaVo.WebForms
{
    /// <summary>
    /// A common command.
    /// </summary>
    public sealed class Command : ICommand, IPersistable, IPropertyManagerContainer
    {
        /// <summary>
        /// Backing fields. Most have a PropertyManager slot (see PropertySlots) whose set flag
        /// decides whether LoadFromStream may overwrite the field and whether Save writes it.
        /// </summary>
        private string text;
        private string alternateText;
        private int imageIndex;
        private int id;
        /// <summary>
        /// Flag set: Disabled, Hidden and Checked back the public booleans, Dirty and DirtyState
        /// are added by setters, and DirtyList makes LoadFromStream keep the current sub-command
        /// list.
        /// </summary>
        private CommandStates state;
        private CommandStyles style;
        /// <summary>
        /// Stays null until the SubCommands getter or Load assigns it.
        /// </summary>
        private SubCommandCollection subCommands;
        /// <summary>
        /// Position in the owning collection; a value of zero or less makes Save write only the Pos
        /// entry and Load stop after reading it.
        /// </summary>
        private int index;
        /// <summary>
        /// Null while the command is detached; every notifying member checks it first.
        /// </summary>
        private ICommandCollection commands;
        private int parentIndex;
        private string script;
        private bool generatePostBack;
        /// <summary>
        /// Only the private constructor sets this to -1; the public constructors do not chain to
        /// it, so it starts at 0 there.
        /// </summary>
        private int selectedItemIndex;
        private string controlTypeName;
        private string imageName;
        private Type ajaxResourcesType;
        /// <summary>
        /// Filled by the static constructor and indexed by slot number.
        /// </summary>
        private static readonly string[] propertyNames;
        private int fixedMenuSize;
        /// <summary>
        /// When set, it replaces the default sub-item filling and makes HasMenuSubItems report
        /// true.
        /// </summary>
        private FillCommandMenuSubItemsHandler fillMenuSubItemsDelegate;
        /// <summary>
        /// Built from the slot names and four slot numbers: ID, SubCommands, Index and State. These
        /// are also the four entries Save writes unconditionally rather than behind
        /// ShouldSerialize.
        /// </summary>
        private PropertyManager properties = new PropertyManager(propertyNames, new int[] { PropertySlots.IdSlot, PropertySlots.SubCommandsSlot, PropertySlots.IndexSlot, PropertySlots.StateSlot });

        /// <summary>
        /// Each constant is the position of its name in propertyNames. The code below passes the
        /// literal numbers (for example 2 for ImageIndex), so constants, literals and names must be
        /// changed together.
        /// </summary>
        private static class PropertySlots
        {
            public const int IdSlot = 0;
            public const int TextSlot = 1;
            public const int ImageIndexSlot = 2;
            public const int ScriptSlot = 3;
            public const int StyleSlot = 4;
            public const int SubCommandsSlot = 5;
            public const int GeneratePostBackSlot = 6;
            public const int AjaxResourcesTypeSlot = 7;
            public const int ImageNameSlot = 8;
            public const int IndexSlot = 9;
            public const int AlternateTextSlot = 10;
            public const int ControlTypeNameSlot = 11;
            public const int StateSlot = 12;
        }

        /// <summary>
        /// Runs before the first instance is created, so the properties field initializer always
        /// sees the filled name array.
        /// </summary>
        static Command()
        {
            // Order must match PropertySlots: entry 0 is ID, entry 2 is ImageIndex, entry 12 is
            // State.
            propertyNames = new string[] { "ID", "Text", "ImageIndex", "Script", "Style", "SubCommands", "GeneratePostBack", "AjaxResourcesType", "ImageName", "Index", "AlternateText", "ControlTypeName", "State" };
        }

        #region Constructors

        private Command() : base()
        {
            // The only place selectedItemIndex starts at -1.
            selectedItemIndex = -1;
        }

        /// <summary>
        /// Initializes a new command with the specified ID.
        /// </summary>
        public Command(int id) : base()
        {
            // Leaves the command detached, so Predefined and Reserved report true and setters
            // notify nobody.
            this.id = id;
        }

        /// <summary>
        /// Initializes a command of the given collection (this one's or the chart's) at a position.
        /// </summary>
        public Command(ICommandCollection collection, int position, int commandId) : base()
        {
            commands = collection;
            index = position;
            id = commandId;
        }

        /// <summary>
        /// Initializes a command of the given collection, to be filled by a load.
        /// </summary>
        public Command(ICommandCollection collection) : base()
        {
            // Index and ID stay 0 until a Load fills them.
            commands = collection;
        }

        /// <summary>
        /// Initializes a command of the given collection from its record in a packed command table.
        /// </summary>
        public Command(ICommandCollection collection, ref DataReader reader, int position, int resourceIndex, int idOffset, int imageOffset) : base()
        {
            commands = collection;
            index = position;
            // For example, idOffset 1000 with resourceIndex 5 gives ID 1005. LoadFromStream adds
            // the same offset to sub-command IDs, so they fall in the same range.
            id = idOffset + resourceIndex;

            // commands must already be assigned because LoadFromStream formats its resource keys
            // with commands.Culture.
            LoadFromStream(ref reader, resourceIndex, idOffset, imageOffset);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Reads this command's 16-byte record, made of four Int32 values (image index, style,
        /// sub-command offset, sub-command count), and then three resource strings keyed by
        /// resourceIndex. Values read here are stored straight into the fields, not through
        /// properties.Set, so their slots stay unset and a later call can replace them again.
        /// </summary>
        internal void LoadFromStream(ref DataReader reader, int resourceIndex, int idOffset, int imageOffset)
        {
            // Records follow the header back to back; resourceIndex 3 starts at 4 + 3 * 16 = 52.
            reader.GetStream().Position = 4 + resourceIndex * 16; // 4 is header len

            // Read even when the value is kept, so the stream advances to the style field.
            int storedImageIndex = reader.GetReader().ReadInt32();

            // The stored value is used only while slot 2 (ImageIndex) is unset; the public setter
            // and Load store through properties.Set on that slot.
            if(!properties.IsSet(2))
            {
                imageIndex = storedImageIndex;

                // -1 passes through unshifted; any other value is shifted, for example stored 2
                // with imageOffset 10 becomes 12.
                if(imageIndex != -1)
                {
                    imageIndex += imageOffset;
                }
            }

            // Also read unconditionally, keeping the next two reads on the offset and count
            // fields.
            CommandStyles storedStyle = (CommandStyles)reader.GetReader().ReadInt32();

            if(!properties.IsSet(4))
            {
                style = storedStyle;
            }

            // With DirtyList set, neither offset nor count is read and the existing list is kept.
            // Nothing later reads from the stream, so skipping these reads does not misalign
            // anything.
            if((state & CommandStates.DirtyList) == 0)
            {
                int subCommandsOffset = reader.GetReader().ReadInt32();
                int subCommandsCount = reader.GetReader().ReadInt32();

                // A negative count only reserves entries: -3 calls Reserve(3), reads no IDs and
                // ignores the offset.
                if(subCommandsCount < 0)
                {
                    SubCommands.Reserve(-subCommandsCount);
                }
                else if(subCommandsCount > 0)
                {
                    SubCommandCollection subs = SubCommands;

                    // The offset is an absolute stream position, so this jump leaves the 16-byte
                    // record.
                    reader.GetStream().Position = subCommandsOffset;

                    for(int i = 0; i < subCommandsCount; i++)
                    {
                        int subId = reader.GetReader().ReadInt32();

                        // As with the command's own ID, -1 is kept and any other value is shifted:
                        // stored 7 with idOffset 1000 becomes 1007.
                        if(subId != -1)
                        {
                            subId += idOffset;
                        }

                        subs.SetId(i, subId);
                    }
                }
            }

            // Keys are the decimal form of resourceIndex in commands.Culture, giving "3",
            // "3AltText" and "3ControlType" for index 3. A detached command would fail here on
            // commands.Culture.
            if(!properties.IsSet(1))
            {
                text = reader.GetResources().GetString(resourceIndex.ToString(commands.Culture));
            }

            if(!properties.IsSet(10))
            {
                alternateText = reader.GetResources().GetString(string.Format("{0}AltText", resourceIndex.ToString(commands.Culture)));
            }

            if(!properties.IsSet(11))
            {
                controlTypeName = reader.GetResources().GetString(string.Format("{0}ControlType", resourceIndex.ToString(commands.Culture)));
            }
        }

        internal CommandStates State
        {
            get
            {
                return state;
            }
        }

        /// <summary>
        /// The setter moves the position without AddStates or any collection notification.
        /// </summary>
        internal int Index
        {
            get
            {
                return index;
            }

            set
            {
                index = value;
            }
        }

        /// <summary>
        /// Attaches the command to a collection at a position.
        /// </summary>
        public void Attach(ICommandCollection collection, int position)
        {
            // Both fields are assigned before AddStates, which checks the new collection and this
            // ID.
            index = position;
            commands = collection;

            // With no flags this only adds Dirty, and only when the new collection reports the ID
            // as created.
            AddStates(0);

            // A checked command is passed to the new collection's ProcessPush so that its checked
            // state is registered there too.
            if(Checked)
            {
                int unused;

                commands.ProcessPush(null, index, this, out unused);
            }
        }

        /// <summary>
        /// Does nothing while detached or when IsCreated(id) is false. Otherwise it ORs the given
        /// flags plus Dirty into state and never clears any flag.
        /// </summary>
        internal void AddStates(CommandStates flags)
        {
            if((commands != null) && (commands.IsCreated(id)))
            {
                state |= flags | CommandStates.Dirty;
            }
        }

        #endregion

        private void SaveResolvedProperties(IPersistWriter writer, ref bool resolved)
        {
            // Pos is always written first so that Load can read it first and decide whether
            // anything else follows.
            writer.Write("Pos", index);

            // For example, index 0 writes only Pos = 0 and Save returns; index 3 writes Pos = 3
            // and then every other entry.
            if(index <= 0)
            {
                resolved = true;
            }
        }

        private void LoadResolvedProperties(IPersistReader reader, ref bool resolved)
        {
            // Mirrors SaveResolvedProperties. When the read position is zero or less, Load returns
            // and leaves every other field as it was.
            reader.Read("Pos", ref index);

            if(index <= 0)
            {
                resolved = true;
            }
        }

        /// <summary>
        /// Runs after every field, including ID, has been loaded. It points an existing list at
        /// this command's collection and ID and does nothing when the list is null. The reader is
        /// not used.
        /// </summary>
        private void AttachSubCommands(IPersistReader reader)
        {
            if(subCommands != null)
            {
                subCommands.Commands = commands;
                subCommands.CommandId = id;
            }
        }

        CommandStates ICommand.State
        {
            get
            {
                return state;
            }

            // Replaces all flags at once, with no Dirty marking or notification, unlike Enabled
            // and Visible.
            set
            {
                state = value;
            }
        }

        ISubCommandList ICommand.SubCommands
        {
            get
            {
                // Returns the raw field, which is null if nothing created it, whereas the public
                // SubCommands getter creates the list.
                return subCommands;
            }
        }

        ICommandCollection ICommand.Commands
        {
            get
            {
                return commands;
            }
        }

        int ICommand.ParentIndex
        {
            get
            {
                return parentIndex;
            }
            set
            {
                parentIndex = value;
            }
        }

        int ICommand.Index
        {
            get
            {
                return index;
            }
        }

        int ICommand.ImageIndex
        {
            get
            {
                return imageIndex;
            }

            set
            {
                imageIndex = value;
            }
        }

        string ICommand.Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }

        string ICommand.AlternateText
        {
            get
            {
                return alternateText;
            }

            set
            {
                alternateText = value;
            }
        }

        bool ICommand.HasMenuSubItems
        {
            get
            {
                // Reading SubCommands here creates an empty list if none exists yet.
                if(SubCommands.Count > 0)
                {
                    return true;
                }


                // With no sub-commands, a fill delegate alone is enough to report sub-items.
                return FillMenuSubItemsDelegate != null;
            }
        }

        int ICommand.FixedMenuSize
        {
            get
            {
                return fixedMenuSize;
            }

            set
            {
                fixedMenuSize = value;
            }
        }

        public FillCommandMenuSubItemsHandler FillMenuSubItemsDelegate
        {
            get
            {
                return fillMenuSubItemsDelegate;
            }

            set
            {
                fillMenuSubItemsDelegate = value;
            }
        }

        /// <summary>
        /// Returns the text of the command.
        /// </summary>
        public override string ToString()
        {
            // Null when no text was set, loaded or read from resources.
            return text;
        }

        /// <summary>
        /// Returns or sets the initial index of the item which will be selected.
        /// </summary>
        public int SelectedItemIndex
        {
            get
            {
                return selectedItemIndex;
            }

            set
            {
                selectedItemIndex = value;
            }
        }

        /// <summary>
        /// Determines whether the command is enabled or not.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Enabled is the inverse of the Disabled flag.
                return ((this.state & CommandStates.Disabled) == 0) ? true : false;
            }

            set
            {
                // When the value already matches the flag, the setter returns without marking or
                // notifying. Otherwise it flips Disabled, adds DirtyState and notifies an attached
                // collection with this index and ID, -1, -1 and true.
                if(!value)
                {
                    if((this.state & CommandStates.Disabled) != 0)
                    {
                        return;
                    }

                    this.state |= CommandStates.Disabled;
                }
                else
                {
                    if((this.state & CommandStates.Disabled) == 0)
                    {
                        return;
                    }

                    this.state &= ~CommandStates.Disabled;
                }

                // DirtyState is added even while detached; only the notification needs a
                // collection.
                this.state |= CommandStates.DirtyState;

                if(commands != null)
                {
                    ((ICommandCollection)commands).OnCommandChange(this, index, id, -1, -1, true);
                }
            }
        }

        /// <summary>
        /// Determines whether the command is visible or not.
        /// </summary>
        public bool Visible
        {
            get
            {
                // Visible is the inverse of the Hidden flag, with a setter that follows the same
                // pattern as Enabled.
                return ((this.state & CommandStates.Hidden) == 0) ? true : false;
            }

            set
            {
                if(!value)
                {
                    if((this.state & CommandStates.Hidden) != 0)
                    {
                        return;
                    }

                    this.state |= CommandStates.Hidden;
                }
                else
                {
                    if((this.state & CommandStates.Hidden) == 0)
                    {
                        return;
                    }

                    this.state &= ~CommandStates.Hidden;
                }

                this.state |= CommandStates.DirtyState;

                if(commands != null)
                {
                    ((ICommandCollection)commands).OnCommandChange(this, index, id, -1, -1, true);
                }
            }
        }

        /// <summary>
        /// Returns or sets whether the command is checked or not.
        /// </summary>
        public bool Checked
        {
            get
            {
                return ((this.state & CommandStates.Checked) != 0) ? true : false;
            }

            set
            {
                // This setter does not flip the Checked flag itself. An attached command passes
                // itself to commands.ProcessPush. A detached command only gains DirtyState.
                if(value == Checked)
                {
                    return;
                }

                state |= CommandStates.DirtyState;

                if(commands == null)
                {
                    return;
                }

                int unused;

                // The collection receives this command and its index; the first argument is null
                // and the out value is discarded.
                commands.ProcessPush(null, index, this, out unused);
            }
        }
	    
        /// <summary>
        /// Returns the ID of the command.
        /// </summary>
        public int ID
        {
            // Read-only here; it is set only by the constructors and Load.
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Returns or sets the type name of the control which will be used to show this command on a webpage.
        /// </summary>
        public string ControlTypeName
        {
            get
            {
                return controlTypeName;
            }

            set
            {
                // Marks slot 11 so LoadFromStream keeps this value. Unlike Text, this setter does
                // not call AddStates.
                controlTypeName = properties.Set<string>(value, 11);
            }
        }

        /// <summary>
        /// Returns or sets the image index of the command element.
        /// The default value is zero.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }

            set
            {
                // Marks slot 2 so table data no longer overwrites it, then adds Dirty when
                // attached and the ID is created.
                imageIndex = properties.Set<int>(value, 2);

                AddStates(0);
            }
        }

        /// <summary>
        /// Returns or sets the text of the command element.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                // Marks slot 1; the resource text read by LoadFromStream is then skipped.
                text = properties.Set<string>(value, 1);

                AddStates(0);
            }
        }

        /// <summary>
        /// Returns or sets the alternate text for the command.
        /// </summary>
        public string AlternateText
        {
            get
            {
                return alternateText;
            }

            set
            {
                alternateText = properties.Set<string>(value, 10);

                AddStates(0);
            }
        }

        /// <summary>
        /// Returns or sets the style of the command element. The default value is CommandStyles.None.
        /// </summary>
        public CommandStyles Style
        {
            get
            {
                return style;
            }

            set
            {
                // Marks slot 4, so the style stored in the binary record is ignored from then on.
                style = properties.Set<CommandStyles>(value, 4);

                AddStates(0);
            }
        }

        /// <summary>
        /// Returns the collection of subitems of the command element.
        /// </summary>
        public SubCommandCollection SubCommands
        {
            get
            {
                if(subCommands == null)
                {
                    // Created on first access with the ID and collection current at that moment.
                    // Attach does not rebind it, but AttachSubCommands does at the end of Load.
                    subCommands = new SubCommandCollection(id, commands);
                }

                return subCommands;
            }
        }

        /// <summary>
        /// Determines whether the command is a predefined command.
        /// </summary>
        public bool Predefined
        {
            get
            {
                // A detached command reports true for Predefined, and likewise for Reserved below.
                if(commands != null)
                {
                    return commands.IsPredefined(id);
                }

                return true;
            }
        }

        /// <summary>
        /// Determines whether the command is a reserved command.
        /// </summary>
        public bool Reserved
        {
            get
            {
                if(commands != null)
                {
                    return commands.IsReserved(id);
                }

                return true;
            }
        }

        /// <summary>
        /// Returns or sets the client side script for the command.
        /// </summary>
        public string Script
        {
            get
            {
                return script;
            }

            set
            {
                // Slot 3 only; like ControlTypeName and AjaxResourcesType, this setter does not
                // call AddStates.
                script = properties.Set<string>(value, 3);
            }
        }

        /// <summary>
        /// Determines whether the post back to the server will be generated for the command or not.
        /// </summary>
        public bool GeneratePostBack
        {
            get
            {
                return generatePostBack;
            }

            set
            {
                // Marks slot 6 and adds Dirty when attached and the ID is created.
                generatePostBack = properties.Set<bool>(value, 6);

                AddStates(0);
            }
        }

        /// <summary>
        /// Returns or sets the name of the image of the command element.
        /// </summary>
        public string ImageName
        {
            get
            {
                return imageName;
            }

            set
            {
                // Marks slot 8. A non-empty image name takes priority over the image index in
                // GetImageId.
                imageName = properties.Set<string>(value, 8);

                AddStates(0);
            }
        }

        /// <summary>
        /// Returns or sets the Type of the resources' file.
        /// </summary>
        public Type AjaxResourcesType
        {
            get
            {
                return ajaxResourcesType;
            }

            set
            {
                // Marks slot 7; a non-null type makes GetImageId append its assembly-qualified
                // name.
                ajaxResourcesType = properties.Set<Type>(value, 7);
            }
        }

        /// <summary>
        /// Builds the image identifier: the image name if one is set, otherwise the image index.
        /// </summary>
        string ICommand.GetImageId()
        {
            string imageId;

            if(string.IsNullOrEmpty(imageName))
            {
                // The index is formatted with the invariant culture, so 7 always becomes "7".
                imageId = imageIndex.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                imageId = imageName;
            }


            if(ajaxResourcesType == null)
            {
                return imageId;
            }

            // For example, image name "save" with a type T gives "save," followed by T's
            // assembly-qualified name; with no type the result is just "save" or "7".
            return imageId + "," + ajaxResourcesType.AssemblyQualifiedName;
        }

        void ICommand.FillMenuSubItems(ICommandCollection col, IList<IContextMenuItem> subs, ICommandContext context)
        {
            // Copied to a local so the null check and the call use the same delegate.
            FillCommandMenuSubItemsHandler del = this.FillMenuSubItemsDelegate;

            if(del != null)
            {
                // The delegate receives only the item list and context, and the default filling is
                // skipped entirely.
                del(new FillCommandMenuSubItemsArgs(subs, context));

                return;
            }


            // Used whenever no delegate is set.
            Internal.CommandMenuItem.FillCommandMenuSubItems(col, this, subs, context);
        }

        private PropertyManager.ContainerCollection GetContainerProperties()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// keepOldValues is not used. The two flags are read after properties.SaveState, so they
        /// describe the manager as it stands after writing.
        /// </summary>
        private void SaveState(BinaryWriter writer, int baseIndex, int currentIndex, bool keepOldValues, out bool anyWasSet, out bool anyWasDirty)
        {
            properties.SaveState(writer, baseIndex, currentIndex);

            anyWasSet = properties.IsAnySet;
            anyWasDirty = properties.IsAnyDirty;
        }

        void IPropertyManagerContainer.ResolveNestedProperties(BinaryWriter writer, int baseIndex, int currentIndex, bool keepOldValues, out bool anyWasSet, out bool anyWasDirty)
        {
            SaveState(writer, baseIndex, currentIndex, keepOldValues, out anyWasSet, out anyWasDirty);

            return;
        }

        /// <summary>
        /// keepOldValues is ignored here as well; restoring is left entirely to the property
        /// manager.
        /// </summary>
        private void RestoreFromState(BinaryReader reader, int baseIndex, int currentIndex, bool keepOldValues)
        {
            properties.RestoreFromState(reader, baseIndex, currentIndex);


            return;
        }

        void IPropertyManagerContainer.RestorePropertyManagers(BinaryReader reader, int baseIndex, int currentIndex, bool keepOldValues)
        {
            RestoreFromState(reader, baseIndex, currentIndex, keepOldValues);
        }

        private void ResetDirty()
        {
            properties.ResetDirty();
        }

        void IPropertyManagerContainer.ResetDirty()
        {
            ResetDirty();
        }

        private void MakeSetDirty()
        {
            properties.MakeSetDirty();
        }

        void IPropertyManagerContainer.MakeSetDirty()
        {
            MakeSetDirty();
        }

        void IPersistable.Save(IPersistWriter writer)
        {
            Save(writer);
        }

        /// <summary>
        /// Order: Pos, then the property manager's own data, then the named entries in slot order.
        /// Load reads them in the same order.
        /// </summary>
        private void Save(IPersistWriter writer)
        {
            bool resolved = false;


            SaveResolvedProperties(writer, ref resolved);

            if(resolved)
            {
                return;
            }

            // Load calls properties.Load at the matching point, before any ShouldSerialize check.
            properties.Save(writer);

			// ID has no ShouldSerialize check here, while Load reads it only when
			// ShouldSerialize(reader, 0) is true.
			writer.Write("ID", id);

            // Each gated entry is written only when ShouldSerialize approves its slot, so unset
            // defaults are usually omitted.
            if(properties.ShouldSerialize(writer, 1))
            {
                writer.Write("Text", text);
            }

            if(properties.ShouldSerialize(writer, 2))
            {
                writer.Write("ImageIndex", imageIndex);
            }

            if(properties.ShouldSerialize(writer, 3))
            {
                writer.Write("Script", script);
            }

            if(properties.ShouldSerialize(writer, 4))
            {
                // Enums are written as their ulong value plus the enum type.
                writer.WriteEnum("Style", (ulong)style, typeof(CommandStyles));
            }

            // Written even when the list is null.
            writer.WriteObject("SubCommands", subCommands, typeof(SubCommandCollection));

            if(properties.ShouldSerialize(writer, 6))
            {
                writer.Write("GeneratePostBack", generatePostBack);
            }

            if(properties.ShouldSerialize(writer, 7))
            {
                writer.Write("AjaxResourcesType", ajaxResourcesType);
            }

            if(properties.ShouldSerialize(writer, 8))
            {
                writer.Write("ImageName", imageName);
            }

            // Written unconditionally, separately from the Pos entry written first.
            writer.Write("Index", index);

            if(properties.ShouldSerialize(writer, 10))
            {
                writer.Write("AlternateText", alternateText);
            }

            if(properties.ShouldSerialize(writer, 11))
            {
                writer.Write("ControlTypeName", controlTypeName);
            }

            // The whole flag set is written, including the Dirty flags.
            writer.WriteEnum("State", (ulong)state, typeof(CommandStates));
        }

        void IPersistable.Load(IPersistReader reader)
        {
            Load(reader);
        }

        /// <summary>
        /// Reads each entry only when ShouldSerialize approves its slot. A value that is read is
        /// stored, through properties.Set where a setter exists, and a missing value reverts to its
        /// default unless KeepOldValues is set.
        /// </summary>
        private void Load(IPersistReader reader)
        {
            bool resolved = false;


            LoadResolvedProperties(reader, ref resolved);

            if(resolved)
            {
                return;
            }

            properties.Load(reader);

			// Without KeepOldValues, every entry that is absent or skipped is reset. With
			// KeepOldValues, such fields keep their current values.
			bool reset = ((reader.Style & PersistableStyle.KeepOldValues) == 0) ? true : false;
            bool read = false;

            if(properties.ShouldSerialize(reader, 0))
            {
                int loadedId = 0;

                read = reader.Read("ID", ref loadedId);

                if(read)
                {
                    // ID, Index and State are assigned directly, with no slot marking.
                    id = loadedId;
                }
            }

            if(reset && !read)
            {
                id = 0;
            }

            // read is cleared before each entry; otherwise a true left from the previous entry
            // would suppress this entry's reset.
            read = false;

            if(properties.ShouldSerialize(reader, 1))
            {
                string loadedText = null;

                read = reader.Read("Text", ref loadedText);

                if(read)
                {
                    // Stored through properties.Set, as the setter does, so the loaded text counts
                    // as set and LoadFromStream will not overwrite it.
                    text = properties.Set<string>(loadedText, 1);
                }
            }

            if(reset && !read)
            {
                // ResetText sets the text to null and resets slot 1.
                ResetText();
            }

            read = false;

            if(properties.ShouldSerialize(reader, 2))
            {
                int loadedImageIndex = 0;

                read = reader.Read("ImageIndex", ref loadedImageIndex);

                if(read)
                {
                    imageIndex = properties.Set<int>(loadedImageIndex, 2);
                }
            }

            if(reset && !read)
            {
                ResetImageIndex();
            }

            read = false;

            if(properties.ShouldSerialize(reader, 3))
            {
                string loadedScript = null;

                read = reader.Read("Script", ref loadedScript);

                if(read)
                {
                    script = properties.Set<string>(loadedScript, 3);
                }
            }

            if(reset && !read)
            {
                ResetScript();
            }

            read = false;

            if(properties.ShouldSerialize(reader, 4))
            {
                CommandStyles loadedStyle = (CommandStyles)reader.ReadEnum("Style", typeof(CommandStyles), out read);

                if(read)
                {
                    style = properties.Set<CommandStyles>(loadedStyle, 4);
                }
            }

            if(reset && !read)
            {
                ResetStyle();
            }

            read = false;

            if(properties.ShouldSerialize(reader, 5))
            {
                // The existing list is passed in, and the result replaces the field only when the
                // entry was read.
                SubCommandCollection loadedSubCommands = (SubCommandCollection)reader.ReadObject("SubCommands", subCommands, typeof(SubCommandCollection), out read);

                if(read)
                {
                    subCommands = loadedSubCommands;
                }
            }

            if(reset && !read)
            {
                // The list is dropped; the next SubCommands access creates a new empty one.
                subCommands = null;
            }

            read = false;

            if(properties.ShouldSerialize(reader, 6))
            {
                bool loadedGeneratePostBack = false;

                read = reader.Read("GeneratePostBack", ref loadedGeneratePostBack);

                if(read)
                {
                    generatePostBack = properties.Set<bool>(loadedGeneratePostBack, 6);
                }
            }

            if(reset && !read)
            {
                ResetGeneratePostBack();
            }

            read = false;

            if(properties.ShouldSerialize(reader, 7))
            {
                Type loadedType = null;

                read = reader.Read("AjaxResourcesType", ref loadedType);

                if(read)
                {
                    ajaxResourcesType = properties.Set<Type>(loadedType, 7);
                }
            }

            if(reset && !read)
            {
                ResetAjaxResourcesType();
            }

            read = false;

            if(properties.ShouldSerialize(reader, 8))
            {
                string loadedImageName = null;

                read = reader.Read("ImageName", ref loadedImageName);

                if(read)
                {
                    imageName = properties.Set<string>(loadedImageName, 8);
                }
            }

            if(reset && !read)
            {
                ResetImageName();
            }

            read = false;

            if(properties.ShouldSerialize(reader, 9))
            {
                int loadedIndex = 0;

                read = reader.Read("Index", ref loadedIndex);

                if(read)
                {
                    index = loadedIndex;
                }
            }

            if(reset && !read)
            {
                // Index 0 is also the value that makes a later Save write only Pos.
                index = 0;
            }

            read = false;

            if(properties.ShouldSerialize(reader, 10))
            {
                string loadedAlternateText = null;

                read = reader.Read("AlternateText", ref loadedAlternateText);

                if(read)
                {
                    alternateText = properties.Set<string>(loadedAlternateText, 10);
                }
            }

            if(reset && !read)
            {
                ResetAlternateText();
            }

            read = false;

            if(properties.ShouldSerialize(reader, 11))
            {
                string loadedControlTypeName = null;

                read = reader.Read("ControlTypeName", ref loadedControlTypeName);

                if(read)
                {
                    controlTypeName = properties.Set<string>(loadedControlTypeName, 11);
                }
            }

            if(reset && !read)
            {
                ResetControlTypeName();
            }

            read = false;

            if(properties.ShouldSerialize(reader, 12))
            {
                CommandStates loadedState = (CommandStates)reader.ReadEnum("State", typeof(CommandStates), out read);

                if(read)
                {
                    state = loadedState;
                }
            }

            if(reset && !read)
            {
                // Clearing all flags also makes the command enabled, visible and unchecked again.
                state = 0;
            }

            // Runs last so the list receives the final ID and collection.
            AttachSubCommands(reader);
        }

        #region ShouldSerialize / ResetXX

        #region Text

        /// <summary>
        /// The ShouldSerializeX/ResetX name pair follows the System.ComponentModel convention. Each
        /// ShouldSerialize method reports whether its slot is set.
        /// </summary>
        private bool ShouldSerializeText()
        {
            return properties.IsSet(1);
        }

        /// <summary>
        /// Resets the Text to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetText()
        {
            // Reset returns the given default, which is stored back into the field.
            text = properties.Reset<string>(1, null);
        }

        #endregion

        #region ImageIndex

        private bool ShouldSerializeImageIndex()
        {
            return properties.IsSet(2);
        }

        /// <summary>
        /// Resets the ImageIndex to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetImageIndex()
        {
            // The default is 0, not the -1 that LoadFromStream passes through unshifted.
            imageIndex = properties.Reset<int>(2, 0);
        }

        #endregion

        #region Script

        private bool ShouldSerializeScript()
        {
            return properties.IsSet(3);
        }

        /// <summary>
        /// Resets the Script to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetScript()
        {
            script = properties.Reset<string>(3, null);
        }

        #endregion

        #region Style

        private bool ShouldSerializeStyle()
        {
            return properties.IsSet(4);
        }

        /// <summary>
        /// Resets the Style to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetStyle()
        {
            // Style reverts to CommandStyles.None.
            style = properties.Reset<CommandStyles>(4, CommandStyles.None);
        }

        #endregion

        #region GeneratePostBack

        private bool ShouldSerializeGeneratePostBack()
        {
            return properties.IsSet(6);
        }

        /// <summary>
        /// Resets the GeneratePostBack to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGeneratePostBack()
        {
            // GeneratePostBack reverts to false.
            generatePostBack = properties.Reset<bool>(6, false);
        }

        #endregion

        #region AjaxResourcesType

        private bool ShouldSerializeAjaxResourcesType()
        {
            return properties.IsSet(7);
        }

        /// <summary>
        /// Resets the AjaxResourcesType to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAjaxResourcesType()
        {
            // With a null type, GetImageId returns the bare image identifier.
            ajaxResourcesType = properties.Reset<Type>(7, null);
        }

        #endregion

        #region ImageName

        private bool ShouldSerializeImageName()
        {
            return properties.IsSet(8);
        }

        /// <summary>
        /// Resets the ImageName to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetImageName()
        {
            // With a null name, GetImageId falls back to the image index.
            imageName = properties.Reset<string>(8, null);
        }

        #endregion

        #region AlternateText

        private bool ShouldSerializeAlternateText()
        {
            return properties.IsSet(10);
        }

        /// <summary>
        /// Resets the AlternateText to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAlternateText()
        {
            // The alternate text reverts to null, and slot 10 is reset.
            alternateText = properties.Reset<string>(10, null);
        }

        #endregion

        #region ControlTypeName

        private bool ShouldSerializeControlTypeName()
        {
            return properties.IsSet(11);
        }

        /// <summary>
        /// Resets the ControlTypeName to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetControlTypeName()
        {
            // Resetting slot 11 lets a later LoadFromStream fill the name from resources again.
            controlTypeName = properties.Reset<string>(11, null);
        }

        #endregion

        #endregion
    }
}
