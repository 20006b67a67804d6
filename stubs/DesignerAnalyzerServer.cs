// Stand-in for the designer-analyzer COM server, which cannot be had here. It serves one
// connection point per source interface it is made with; each connection point is a native-style
// COM object (a block whose first word points at an IConnectionPoint vtable), so the providers get
// a real COM object wrapper from FindConnectionPoint. Fire raises an event as the server would.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace EvriVel.Stubs {
    public sealed class DesignerAnalyzerServer : IConnectionPointContainer {
        /// <summary>
        /// CONNECT_E_NOCONNECTION: no connection point for the IID, or no connection for the cookie.
        /// </summary>
        public const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        private readonly Dictionary<Guid, ConnectionPoint> m_ConnectionPoints = new Dictionary<Guid, ConnectionPoint>();

        public DesignerAnalyzerServer(params Type[] sourceInterfaces) {
            foreach (Type sourceInterface in sourceInterfaces)
                this.m_ConnectionPoints.Add(sourceInterface.GUID, new ConnectionPoint());
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) {
            ConnectionPoint connectionPoint;
            if (!this.m_ConnectionPoints.TryGetValue(riid, out connectionPoint))
                throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
            ppCP = (IConnectionPoint)Marshal.GetObjectForIUnknown(connectionPoint.m_pUnk);
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Calls raise on every sink advised for TSource and returns how many it called.
        /// </summary>
        public int Fire<TSource>(Action<TSource> raise) {
            List<IntPtr> sinks;
            ConnectionPoint connectionPoint = this.m_ConnectionPoints[typeof(TSource).GUID];
            lock (connectionPoint.m_Sinks)
                sinks = new List<IntPtr>(connectionPoint.m_Sinks.Values);
            foreach (IntPtr sink in sinks)
                raise((TSource)Marshal.GetObjectForIUnknown(sink));
            return sinks.Count;
        }

        private delegate int QueryInterfaceMethod(IntPtr self, ref Guid iid, out IntPtr ppv);
        private delegate int RefCountMethod(IntPtr self);
        private delegate int AdviseMethod(IntPtr self, IntPtr pUnkSink, out int pdwCookie);
        private delegate int UnadviseMethod(IntPtr self, int dwCookie);
        private delegate int NotImplementedMethod(IntPtr self, IntPtr argument);

        /// <summary>
        /// One connection point: a block whose first word points at the vtable and whose second
        /// holds a handle to this object, and the advised sinks' IUnknown pointers by cookie.
        /// </summary>
        private sealed class ConnectionPoint {
            private const int E_NOTIMPL = unchecked((int)0x80004001);
            private const int E_NOINTERFACE = unchecked((int)0x80004002);
            private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
            // One vtable in IConnectionPoint's order for every connection point. Its delegates are
            // static, so the function pointers stay valid for any wrapper, its finalizer included.
            private static readonly NotImplementedMethod s_NotImplemented = (self, argument) => E_NOTIMPL;
            private static readonly Delegate[] s_Methods = {
                new QueryInterfaceMethod((IntPtr self, ref Guid iid, out IntPtr ppv) => From(self).QueryInterface(self, ref iid, out ppv)),
                new RefCountMethod(self => Interlocked.Increment(ref From(self).m_RefCount)),
                new RefCountMethod(self => Interlocked.Decrement(ref From(self).m_RefCount)),
                s_NotImplemented, // GetConnectionInterface
                s_NotImplemented, // GetConnectionPointContainer
                new AdviseMethod((IntPtr self, IntPtr pUnkSink, out int pdwCookie) => From(self).Advise(pUnkSink, out pdwCookie)),
                new UnadviseMethod((self, dwCookie) => From(self).Unadvise(dwCookie)),
                s_NotImplemented, // EnumConnections
            };
            private static readonly IntPtr s_VTable = VTable();

            internal readonly IntPtr m_pUnk;
            internal readonly Dictionary<int, IntPtr> m_Sinks = new Dictionary<int, IntPtr>();
            private int m_RefCount;
            private int m_LastCookie;

            internal ConnectionPoint() {
                this.m_pUnk = Marshal.AllocHGlobal(IntPtr.Size * 2);
                Marshal.WriteIntPtr(this.m_pUnk, s_VTable);
                Marshal.WriteIntPtr(this.m_pUnk, IntPtr.Size, GCHandle.ToIntPtr(GCHandle.Alloc(this)));
            }

            private static IntPtr VTable() {
                IntPtr vtable = Marshal.AllocHGlobal(IntPtr.Size * s_Methods.Length);
                for (int index = 0; index < s_Methods.Length; ++index)
                    Marshal.WriteIntPtr(vtable, index * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(s_Methods[index]));
                return vtable;
            }

            private static ConnectionPoint From(IntPtr self) {
                return (ConnectionPoint)GCHandle.FromIntPtr(Marshal.ReadIntPtr(self, IntPtr.Size)).Target;
            }

            private int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv) {
                if (iid != IID_IUnknown && iid != typeof(IConnectionPoint).GUID) {
                    ppv = IntPtr.Zero;
                    return E_NOINTERFACE;
                }
                Interlocked.Increment(ref this.m_RefCount);
                ppv = self;
                return 0;
            }

            private int Advise(IntPtr pUnkSink, out int pdwCookie) {
                Marshal.AddRef(pUnkSink);
                lock (this.m_Sinks) {
                    pdwCookie = ++this.m_LastCookie;
                    this.m_Sinks.Add(pdwCookie, pUnkSink);
                }
                return 0;
            }

            private int Unadvise(int dwCookie) {
                IntPtr sink;
                lock (this.m_Sinks) {
                    if (!this.m_Sinks.TryGetValue(dwCookie, out sink))
                        return CONNECT_E_NOCONNECTION;
                    this.m_Sinks.Remove(dwCookie);
                }
                Marshal.Release(sink);
                return 0;
            }
        }
    }
}
