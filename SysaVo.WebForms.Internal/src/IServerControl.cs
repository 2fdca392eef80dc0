/*
 * What a server control offers its helpers: config readers per node tag, table strings, URL
 * resolution, size in pixels and the handler for its state and output.
 */
using System;

namespace SysaVo.WebForms.Internal
{
    [CLSCompliant(false)]
    public interface IServerControl
    {
        IPersistReader GetConfigReader(string nodeTag);
        string GetStringFromTable(string key);
        IStateAndOutputHandler StateAndOutputHandler { get; }

        bool SavingToWebForm { get; set; }

        string ResolveUrl(string relativeUrl);
        System.Drawing.Size SizeInPixels { get; }
    }


}
