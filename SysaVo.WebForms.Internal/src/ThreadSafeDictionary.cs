/*
 * Wraps a Dictionary behind a ReaderWriterLock, so lookups can share access while writes get
 * exclusive access. Each public member takes the lock it needs through a bounded retry helper,
 * performs one dictionary operation and releases the lock in a finally block. Apart from
 * enumeration, failures are not rethrown. A lock that cannot be obtained, or an exception from the
 * dictionary, is traced, and the member returns a default result: default(TValue), false or 0. The
 * setter and Clear then do nothing.
 */
namespace SysaVo.WebForms.Internal
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;

    public class ThreadSafeDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Number of timed attempts per acquisition. At 200 ms per writer try and 100 ms per reader
        /// try, a writer gives up after about one second and a reader after about half a second.
        /// </summary>
        private const int MAX_NO_OF_TRIES = 5;
        private ReaderWriterLock _Lock;
        private Dictionary<TKey, TValue> _Dictionary;

        public ThreadSafeDictionary()
        {
            _Lock = new ReaderWriterLock();
            _Dictionary = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// ReaderWriterLock reports a timeout by throwing ApplicationException, so each throw
        /// counts as one failed try. Once all tries are used this returns false, and callers then
        /// skip both the operation and the release.
        /// </summary>
        private bool AcquireWriterLock()
        {
            int numberOfTries = 1;
            while (true)
            {
                if(numberOfTries > MAX_NO_OF_TRIES) return false;

                try
                {
                    _Lock.AcquireWriterLock(200);
                    return true;
                }
                catch (ApplicationException)
                {
                    // Tries 1 to 4 are traced as warnings and only the last (5/5) as an error.
                    TraceManager.TraceEvent(((numberOfTries < MAX_NO_OF_TRIES) ? TraceEventType.Warning : TraceEventType.Error), "ThreadSafeDictionary: Timeout acquiring writer lock ({0}/{1})", numberOfTries, MAX_NO_OF_TRIES);
                }

                ++numberOfTries;
            }
        }

        /// <summary>
        /// Uses the same retry scheme as AcquireWriterLock, but with a 100 ms timeout per try.
        /// </summary>
        private bool AcquireReaderLock()
        {
            int numberOfTries = 1;
            while (true)
            {
                if(numberOfTries > MAX_NO_OF_TRIES) return false;

                try
                {
                    _Lock.AcquireReaderLock(100);
                    return true;
                }
                catch (ApplicationException)
                {
                    TraceManager.TraceEvent(((numberOfTries < MAX_NO_OF_TRIES) ? TraceEventType.Warning : TraceEventType.Error), "ThreadSafeDictionary: Timeout acquiring reader lock ({0}/{1})", numberOfTries, MAX_NO_OF_TRIES);
                }

                ++numberOfTries;
            }
        }

        public TValue this[TKey key]
        {
            get  
            {
                // A missing key and a failed lock both yield default(TValue), so a stored default
                // value cannot be told apart from absence. TryGetValue can tell them apart.
                if(this.AcquireReaderLock())
                {
                    var retVal = default(TValue);
                    try
                    {
                        if(_Dictionary.TryGetValue(key, out retVal))
                        {
                        return retVal;
                        }
                    }
                    catch(Exception ex)
                    {
                        TraceManager.TraceEvent(TraceEventType.Error, "Cannot read from ThreadSafeDictionary ({0})", ex.Message);
                    }
                    finally
                    {
                        _Lock.ReleaseReaderLock();
                    }
                }
                return default(TValue);
            }
            set  
            {
                // Adds or overwrites the entry. If the writer lock is not obtained, the value is
                // dropped.
                if(this.AcquireWriterLock())
                {
                    try
                    {
                        _Dictionary[key] = value;
                    }
                    catch(Exception ex)
                    {
                        TraceManager.TraceEvent(TraceEventType.Error, "Cannot write to ThreadSafeDictionary ({0})", ex.Message);
                    }
                    finally
                    {
                        _Lock.ReleaseWriterLock();
                    }
                }
            }
        }

        public bool Remove(TKey key)
        {
            if(this.AcquireWriterLock())
            {
                var retVal = false;
                try
                {
                    // False means the key was absent, and it is also the result on lock failure or
                    // exception.
                    retVal = _Dictionary.Remove(key);
                }
                catch(Exception ex)
                {
                    TraceManager.TraceEvent(TraceEventType.Error, "Cannot remove from ThreadSafeDictionary ({0})", ex.Message);
                }
                finally
                {
                    _Lock.ReleaseWriterLock();
                }
                return retVal;
            }
            return false;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            if(this.AcquireReaderLock())
            {
                var retVal = false;
                try
                {
                    retVal = _Dictionary.TryGetValue(key, out value);
                }
                catch(Exception ex)
                {
                    TraceManager.TraceEvent(TraceEventType.Error, "Cannot read from ThreadSafeDictionary ({0})", ex.Message);
                    // The out parameter has to be assigned on every path, including this one.
                    value = default(TValue);
                }
                finally
                {
                    _Lock.ReleaseReaderLock();
                }
                return retVal;
            }
            value = default(TValue);
            return false;
        }

        public void Clear()
        {
            if(this.AcquireWriterLock())
            {
                try
                {
                    _Dictionary.Clear();
                }
                catch(Exception ex)
                {
                    TraceManager.TraceEvent(TraceEventType.Error, "Cannot clear ThreadSafeDictionary ({0})", ex.Message);
                }
                finally
                {
                    _Lock.ReleaseWriterLock();
                }
            }
        }

        public bool ContainsKey(TKey key)
        {
            if(this.AcquireReaderLock())
            {
                try
                {
                    // The finally still runs after the return, so the reader lock is released
                    // before the result reaches the caller.
                    return _Dictionary.ContainsKey(key);
                }
                catch(Exception ex)
                {
                    TraceManager.TraceEvent(TraceEventType.Error, "Cannot perform key lookup in ThreadSafeDictionary ({0})", ex.Message);
                }
                finally
                {
                    _Lock.ReleaseReaderLock();
                }
            }
            return false;
        }

        public int Count
        {
            get
            {
                if(this.AcquireReaderLock())
                {
                    try
                    {
                        // A lock timeout also yields 0.
                        return _Dictionary.Count;
                    }
                    catch(Exception ex)
                    {
                        TraceManager.TraceEvent(TraceEventType.Error, "Cannot obtain count ThreadSafeDictionary ({0})", ex.Message);
                    }
                    finally
                    {
                        _Lock.ReleaseReaderLock();
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// As an iterator, this takes the reader lock on the first MoveNext and holds it while the
        /// caller iterates. The lock is released when enumeration ends or the enumerator is
        /// disposed, which is how a foreach that stops early releases it. Writers wait meanwhile.
        /// If the lock is not obtained, the sequence is empty.
        /// </summary>
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            if(this.AcquireReaderLock())
            {
                try
                {
                    foreach(var item in _Dictionary)
                    {
                        yield return item;
                    }
                }
                finally
                {
                    _Lock.ReleaseReaderLock();
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration goes through the generic iterator and uses the same locking.
            return ((IEnumerable<KeyValuePair<TKey, TValue>>)this).GetEnumerator();
        }
    }
}
