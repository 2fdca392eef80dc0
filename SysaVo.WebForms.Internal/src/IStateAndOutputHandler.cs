using System;
using System.IO;
using System.Web;

using SysaVo.WebForms.Internal;
using System.Security.Cryptography;


namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Not CLS compliant as it uses IPersistReader.
    /// </summary>
    [CLSCompliant(false)]

    /// <summary>
    /// Describes the basic components of an IStateAndOutputHandler, an output
    /// handler is used to render graphics into streams of specific formats.
    /// Output Writers can be cascaded, but an instance shall not handle the
    /// management itself.
    /// </summary>
    public interface IStateAndOutputHandler
    {
        /// <summary>
        /// Returns the instance to use for a request, which may be a new one.
        /// </summary>
        IStateAndOutputHandler GetInstance();
        /// <summary>
        /// Call once with settings before any other member.
        /// </summary>
        void Initialize(IPersistReader configSettings);
        /// <summary>
        /// Only the first length bytes of state are stored; returns the id used.
        /// </summary>
        string SaveState(string id, byte[] state, int length, DelayedOutputAttributes delayedOutputAttributes);
        /// <summary>
        /// Result for an unknown id depends on the implementation.
        /// </summary>
        byte[] LoadState(string id);
        /// <summary>
        /// id may be replaced; contentUrl is where the client will fetch the stream.
        /// </summary>
        Stream CreateOutputStream(ref string id, string writerType, string mimeType, string fileExtension, out string contentUrl);
        void RemoveEntry(string id);
        /// <summary>
        /// Returns true and the URL when delayed output exists for this id and type.
        /// </summary>
        bool GetDelayedOutput(string id, string writerType, string mimeType, out string contentUrl);
    }
}
