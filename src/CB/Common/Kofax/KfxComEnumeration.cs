/*
 * Wraps COM collections so managed code can walk them and release their COM references at a known
 * point. ComEnumerator casts a collection to IEnumerable and forwards Current, MoveNext and Reset
 * to its enumerator. On Dispose it releases the COM object underneath. ComDisposer releases a
 * single COM object. Both implement IDisposable, so callers wrap them in using blocks.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace GALRANIA.Common.Kofax {
    class ComDisposer : IDisposable {
        private object m_ComObject;

        internal ComDisposer(object comObject) {
            m_ComObject = comObject;
        }

        public void Dispose() {
            if (m_ComObject != null) {
                // FinalReleaseComObject drops every wrapper reference at once, and clearing the
                // field afterwards makes a second Dispose do nothing.
                Marshal.FinalReleaseComObject(m_ComObject);
                m_ComObject = null;
            }
        }
    }

    public class ComEnumerator : IEnumerator, IDisposable {
        private readonly object m_ReleaseCollection;

        private IEnumerator m_Enumerator;

        internal ComEnumerator(object releaseCollection) {
            m_ReleaseCollection = releaseCollection;
            // The cast throws InvalidCastException when the collection does not implement
            // IEnumerable.
            m_Enumerator = ((IEnumerable)releaseCollection).GetEnumerator();
        }

        #region IEnumerator Member

        public object Current {
            get {
                return m_Enumerator.Current;
            }
        }

        public bool MoveNext() {
            return m_Enumerator.MoveNext();
        }

        public void Reset() {
            m_Enumerator.Reset();
        }

        public void Dispose() {
            if (m_ReleaseCollection != null) {
                // The interop enumerator is first treated as an ICustomAdapter so the COM
                // enumerator behind it can be fully released. If that fails, the collection itself
                // is released, and a second failure is swallowed, so Dispose does not throw.
                try {
                    // release the COM object that is hidden behind the custom adapter
                    Marshal.FinalReleaseComObject(((ICustomAdapter)m_Enumerator).GetUnderlyingObject()); 
                } catch (Exception) {
                    // might happen in a script context because of the double management
                    // therefore direct attempt
                    try {
                        Marshal.FinalReleaseComObject(m_ReleaseCollection);
                    } catch (Exception) {
                        // ignore
                    }
                    
                }

                // After disposal, Current, MoveNext and Reset throw NullReferenceException because
                // the enumerator reference is gone.
                m_Enumerator = null;
            }
        }

        #endregion
    }

}
