/*
 * Holds a stream and, on each Rewind call, seeks it to the start and returns it.
 */
using System;
using System.IO;

namespace DravoTec.WinForms.Annotation
{
    [Serializable]
    internal class StreamRewinder
    {
        public StreamRewinder(Stream p) => this.Source = p;

        public Stream Rewind()
        {
            // With a null source nothing is seeked, and null is returned.
            if (this.Source != null)
            {
                this.Source.Seek(0L, SeekOrigin.Begin);
            }
            return this.Source;
        }

        // Fields
        internal Stream Source;
    }
}
