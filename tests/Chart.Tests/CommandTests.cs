using System.Collections;
using System.Globalization;
using System.Resources;
using DravoTec.WinForms;
using Command = SysaVo.WebForms.Command;
using CommandStyles = SysaVo.WebForms.CommandStyles;
using SysaVo.WebForms.Internal;
using Xunit;

namespace Chart.Tests
{
    // The chart's commands, built from its command table (Tools.Commands) as Chart binds them:
    // IDs from 0x7300 (29440), one per table index.
    public class CommandTests
    {
        static CommandCollection LoadCommands(out ICommandCollection collection, out CommandsEventArgs[] last)
        {
            ResourceSet table = new ResourceManager("DravoTec.WinForms.Internal.Tools.Commands", typeof(DravoTec.WinForms.Chart).Assembly)
                .GetResourceSet(CultureInfo.InvariantCulture, true, true);
            CommandCollection commands = new CommandCollection();
            collection = commands;
            collection.Init(table, 16, (int)CommandId.FirstPredefined, -1, 0x7600, null);
            CommandsEventArgs[] seen = new CommandsEventArgs[1];
            collection.CommandEvent += (sender, e) => seen[0] = e;
            last = seen;
            return commands;
        }

        // LorriRa's job: a toggle added to the chart's context menu (command 29474 = 0x7300 + 34)
        // and pressed comes back as a command event with its own ID (2118), checked.
        [Fact]
        public void AddedContextMenuCommand_IsReportedWithItsId()
        {
            ICommandCollection collection;
            CommandsEventArgs[] last;
            CommandCollection commands = LoadCommands(out collection, out last);

            Command added = new Command(2118);
            added.Text = "Label points";
            added.Style |= CommandStyles.TwoState | CommandStyles.ListItem;
            commands.Add(added);
            commands[29474].SubCommands.RemoveAt(4);
            commands[29474].SubCommands.Insert(4, added.ID);

            Assert.Equal(2118, commands[29474].SubCommands[4]);
            collection.PushCommand(null, collection.GetCommandIndexFromID(2118), added, true, (object)null);
            Assert.Equal(2118, last[0].nID);
            Assert.Equal(CommandEventNotify.Up, last[0].nNotify);
            Assert.True(added.Checked);
        }

        // A press inside a group is reported as the group head with the distance to it, which the
        // handler takes as the enum value: Stacked 100% is table index 63, the head (StackedNo) 61,
        // so 0x733D with 2 = Stacked.Stacked100. The Bar gallery (index 42, ID 29482) is a sub-item
        // of the Gallery selector: reported as Gallery (0x7309) with 29482, which ChangeGallery
        // turns into gallery 29482 - 29481 + 1 = 2 (Bar).
        [Theory]
        [InlineData(63, (int)CommandId.StackedNo, 2)]
        [InlineData(42, (int)CommandId.Gallery, 29482)]
        public void GroupAndSelectorPresses_ReportTheirHead(int index, int expectedId, int expectedSubId)
        {
            ICommandCollection collection;
            CommandsEventArgs[] last;
            CommandCollection commands = LoadCommands(out collection, out last);
            Assert.NotNull(commands[CommandId.Gallery]);

            ICommand pressed = collection.GetCommandFromIndex(index);
            collection.PushCommand(null, index, pressed, true, (object)null);

            Assert.Equal(expectedId, last[0].nID);
            Assert.Equal(expectedSubId, last[0].nID2);
        }

        // After LorriRa adds a command (Add grows the store by ten slots), the collection copies
        // exactly its Count commands, into an array of that size or through ICollection.
        [Fact]
        public void CopyAfterAdd_CopiesCountCommands()
        {
            ICommandCollection collection;
            CommandsEventArgs[] last;
            CommandCollection commands = LoadCommands(out collection, out last);
            Command added = new Command(2118);
            commands.Add(added);

            Command[] copy = new Command[commands.Count];
            commands.CopyTo(copy, 0);
            ArrayList list = new ArrayList(commands);

            Assert.Same(added, copy[copy.Length - 1]);
            Assert.Equal(commands.Count, list.Count);
            Assert.Same(added, list[list.Count - 1]);
        }
    }
}
