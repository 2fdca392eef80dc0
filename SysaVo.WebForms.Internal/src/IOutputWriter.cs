using System;
using System.IO;
using System.Drawing;
using System.Web;

using SysaVo.WebForms.Internal;


namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Not CLS compliant as it uses unsigned flag types.
    /// </summary>
    [CLSCompliant(false)]

    /// <summary>
    /// Describes the basic components of an Output Writer, an
    /// output writer is used to render graphics into streams of
    /// specific formats. Output Writers can be cascaded.
    /// </summary>
    public interface IOutputWriter
    {
        /// <summary>
        /// Capabilities that decide whether this writer may chain with NextWriter.
        /// </summary>
        OutputWriterFlags Flags { get; }
        string Mime { get; }
        string FileExtension { get; }
        IOutputWriter NextWriter { get; set; }
        string Type { get; }
        /// <summary>
        /// Suffix added to script names so each writer type loads its own script.
        /// </summary>
        string ScriptSufix { get; }

        // returns a clone that will handle a single Stream object
        // when a writer handles no streams (ie. Native) returns 
        // null.
        IOutputWriter InitInstance(IServerControl host);
        /// <summary>
        /// StartStream and EndStream bracket all output written to one stream.
        /// </summary>
        void StartStream(Stream stream, OutputInfo info);
        void EndStream(Stream stream, OutputInfo info);

        // when not null calls the OnPreRender for all controls that supports
        // OnPreRender. The RenderData.HasControls bit is updated to indicate 
        // if regardless of OnPreRender the writer required to add child controls
        void OnPreRender();
        /// <summary>
        /// Creates the surface that paints into this writer's output format for the given info.
        /// </summary>
        IGraphicsEx CreateGraphics(OutputInfo info);

        /// <summary>
        /// Supported only when Flags contains Cloneable.
        /// </summary>
        IOutputWriter Clone();
    }


    //Flags that indicate the capabilities of an output writer, some of these
    //capabilities are required to be declared when using NextWriter; generally speaking,
    //an output writer can only be placed in sequence with another is both share the 
    //MoveStream or the OwnStream flags.
    [Flags]
    public enum OutputWriterFlags
    {
        /// <summary>
        /// Chaining needs both writers to share MoveStream or OwnStream.
        /// </summary>
        MoveStream   = 0x0001,  /* will change the active stream arbitrary at runtime*/
        Paint        = 0x0002,  /* extremes vector paint capabilities */
        ImageMap     = 0x0004,  /* generates image maps */
        Native       = 0x0008,  /* no output stream use OWP below */
        Enhancer     = 0x0040,  /* will modify behavior of writer below */
        OwnStream    = 0x0080,  /* requires that the following linked output writer modifies the stream...*/
        MemStream    = 0x0100,  /* requires a memory stream */ 
        BuiltIn      = 0x0200,  /* simply breaks the render flow*/
        AjaxUI       = 0x0400,
        NoStream     = 0x2000,  /* normal render will take place, and DoMap will not be filled on OutputInfo, use IMultiPartOutputWriter.ConsolidateStreams */
        RichClient   = 0x4000,  /* Requires Java API */
        /// <summary>
        /// Check this flag before calling Clone.
        /// </summary>
        Cloneable    = 0x8000	/* Indicates if a output writer supports Clone */
    }

    /// <summary>
    /// Per-render state passed to writers; Failed marks a render that did not complete.
    /// </summary>
    [Flags]
    public enum OutputInfoFlags
    {
        None                = 0x0000,
        RequiresImageMap    = 0x0001,
        DesignMode          = 0x0004, 
        DelayedRendering    = 0x0008,
        Failed              = 0x0020,
        Postback            = 0x0100,
        ToolTips            = 0x0200,
        ContextMenus        = 0x0400
    }

    /// <summary>
    /// Writer that paints parts of the output into separate child streams.
    /// </summary>
    [CLSCompliant(false)]
    public interface IMultiPartOutputWriter : IOutputWriter
    {
        /// <summary>
        /// childKey names the child stream; offset shifts its coordinates against clipBounds.
        /// </summary>
        IGraphicsEx CreateChildGraphics(string childKey, Rectangle clipBounds, Point offset, bool ignoreClipping);
        /// <summary>
        /// Merges child streams in the order given by orderedStreamList.
        /// </summary>
        void ConsolidateStreams(string[] orderedStreamList);
        bool IsMultipart { get; }
    }
}
