/*
 * Bridges two COM event sources to .NET delegates through the standard connection-point protocol.
 * Each source has a sink helper class and an event provider class. The source calls the helper's
 * methods, and each helper forwards to whichever of its delegate fields is set. The provider's
 * add_ and remove_ methods create, advise, track, unadvise and release those helpers. A provider
 * holds its container only through a weak reference and finds the connection point lazily on the
 * first add, so Init runs before any Advise. Every add, remove and Dispose runs under a lock on
 * the provider, and the connection point is released when the last helper goes, after which the
 * next add looks it up again.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace EvriVel {
    /// <summary>
    /// Receives calls from the COM event source over one advisory. ClassInterfaceType.None exposes
    /// only the implemented interface to COM, and FHidden hides the type in type-library browsers.
    /// Each instance is advised separately, and its provider sets exactly one delegate field on it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class __CDesignerAnalyzer_SinkHelper : __CDesignerAnalyzer {
        /// <summary>
        /// Set only by add_MenuPopupAsked on a fresh helper. Each helper serves one subscription,
        /// so on that helper the other three delegate fields stay null.
        /// </summary>
        public __CDesignerAnalyzer_MenuPopupAskedEventHandler m_MenuPopupAskedDelegate;
        public __CDesignerAnalyzer_OperationAskedEventHandler m_OperationAskedDelegate;
        public __CDesignerAnalyzer_BrowseInCodeAskedEventHandler m_BrowseInCodeAskedDelegate;
        public __CDesignerAnalyzer_BrowseInCodeDiffSizeEventHandler m_BrowseInCodeDiffSizeDelegate;
        /// <summary>
        /// Cookie returned by Advise. Remove and Dispose hand it to Unadvise to disconnect exactly
        /// this helper. It stays zero until the provider stores the real value after Advise
        /// succeeds.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Called by the source. Forwards all eight arguments unchanged to the subscriber, and does
        /// nothing when this helper was created for a different event.
        /// </summary>
        public void MenuPopupAsked(float x, float y, bool option1, bool option2, int value, bool option3, bool option4, string text) {
            if (this.m_MenuPopupAskedDelegate != null) {
                this.m_MenuPopupAskedDelegate(x, y, option1, option2, value, option3, option4, text);
            }
        }

        /// <summary>
        /// Same forwarding rule: a null delegate means this helper belongs to another subscription,
        /// so the call is ignored instead of throwing.
        /// </summary>
        public void OperationAsked(short operation, string argument) {
            if (this.m_OperationAskedDelegate != null) {
                this.m_OperationAskedDelegate(operation, argument);
            }
        }

        /// <summary>
        /// Passes the project item and name through as received; no checks are made on either here.
        /// </summary>
        public void BrowseInCodeAsked(EnvDTE.ProjectItem item, string name) {
            if (this.m_BrowseInCodeAskedDelegate != null) {
                this.m_BrowseInCodeAskedDelegate(item, name);
            }
        }

        /// <summary>
        /// Forwards the extra detail string along with the item and name, in the order received.
        /// </summary>
        public void BrowseInCodeDiffSize(EnvDTE.ProjectItem item, string name, string detail) {
            if (this.m_BrowseInCodeDiffSizeDelegate != null) {
                this.m_BrowseInCodeDiffSizeDelegate(item, name, detail);
            }
        }

        /// <summary>
        /// Internal, so only the providers in this assembly create helpers. Every field starts
        /// empty, and the provider fills in the cookie and one delegate just after Advise.
        /// </summary>
        internal __CDesignerAnalyzer_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_MenuPopupAskedDelegate = null;
            this.m_OperationAskedDelegate = null;
            this.m_BrowseInCodeAskedDelegate = null;
            this.m_BrowseInCodeDiffSizeDelegate = null;
        }
    }

    /// <summary>
    /// Turns .NET event subscriptions into connection-point advisories on a COM container. It keeps
    /// one sink helper per subscribed delegate in a single list shared by all four events.
    /// Subscribing the same handler twice therefore yields two helpers and two advisories.
    /// </summary>
    internal sealed class __CDesignerAnalyzer_EventProvider : __CDesignerAnalyzer_Event, IDisposable {
        /// <summary>
        /// Weak, so the provider does not keep the container alive. The container must still be
        /// reachable when Init reads Target.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Null until the first add, and null again after the last remove or Dispose. The remove
        /// methods treat null as "no subscriptions".
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not connected. The add methods test it to decide whether Init must run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Asks the container for the connection point of the outgoing interface named by riid,
        /// then starts an empty helper list. It is called only from the add methods while they hold
        /// the lock, so two threads cannot both initialise.
        /// </summary>
        private void Init() {
            IConnectionPoint connectionPoint;
            // Interface ID of the event interface this connection point serves. It has to match
            // the interface the sink helper implements, because the source queries each advised
            // sink for that interface.
            Guid riid = new Guid(new byte[16]
            {
                10,
                105,
                7,
                48,
                206,
                63,
                18,
                78,
                142,
                165,
                63,
                14,
                242,
                177,
                138,
                247
            });
            ((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            // A new list on every Init, since the last remove and Dispose both set this field to
            // null.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes one handler by advising a new, dedicated sink helper. If Advise throws, the
        /// helper is never recorded and no delegate is wired, though a connection point obtained by
        /// Init stays held.
        /// </summary>
        public void add_MenuPopupAsked(
          __CDesignerAnalyzer_MenuPopupAskedEventHandler obj) {
            // lockTaken lets the finally block exit the monitor only if Enter really acquired it,
            // even when an exception interrupts Enter.
            bool lockTaken = false;
            try {
                // Locks on the provider itself, which serialises all add, remove and Dispose calls
                // on this instance.
                Monitor.Enter((object)this, ref lockTaken);
                // Lazy connect. This is true on the first add and again after the last
                // subscription was removed or Dispose ran.
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __CDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __CDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                // Advise connects the helper and returns the cookie Unadvise needs later. The
                // delegate is assigned only after this returns, so an event raised in between
                // finds a null field and is dropped.
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_MenuPopupAskedDelegate = obj;
                // Recorded so that remove can find the helper by its delegate and Dispose can
                // unadvise it.
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Unsubscribes by finding the first helper whose delegate equals obj (same target and
        /// method), removing it from the list and unadvising its cookie. One call removes one
        /// helper, so a handler added twice needs two removes. A handler that was never added is
        /// ignored.
        /// </summary>
        public void remove_MenuPopupAsked(
          __CDesignerAnalyzer_MenuPopupAskedEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                // Nothing subscribed, or already disposed: there is nothing to unadvise.
                if (this.m_aEventSinkHelpers == null)
                    return;
                // count is read before any removal, so count == 1 below means the list held only
                // this helper and is now empty.
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __CDesignerAnalyzer_SinkHelper aEventSinkHelper = (__CDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    // The null check skips helpers made for the other three events, whose field
                    // for this event was never set.
                    if (aEventSinkHelper.m_MenuPopupAskedDelegate != null && aEventSinkHelper.m_MenuPopupAskedDelegate.Equals((object)obj)) {
                        // Removing and then breaking at once keeps the index loop valid even
                        // though the list shrinks.
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        // Last subscription gone: release the runtime wrapper of the connection
                        // point and null both fields so the next add calls Init again. Example:
                        // one handler added then removed gives count 1, so both fields end null.
                        // With two handlers, count is 2 and the connection stays.
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same steps as add_MenuPopupAsked, but wires m_OperationAskedDelegate. The helper joins
        /// the same list as helpers for the other events.
        /// </summary>
        public void add_OperationAsked(__CDesignerAnalyzer_OperationAskedEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __CDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __CDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_OperationAskedDelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Matches only on m_OperationAskedDelegate, so an equal delegate registered for a
        /// different event is never removed here.
        /// </summary>
        public void remove_OperationAsked(__CDesignerAnalyzer_OperationAskedEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __CDesignerAnalyzer_SinkHelper aEventSinkHelper = (__CDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_OperationAskedDelegate != null && aEventSinkHelper.m_OperationAskedDelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        // count covers helpers for all four events, so the connection point stays
                        // held while any other event still has a subscriber.
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Lazily connects if needed, then advises a helper that carries only the BrowseInCodeAsked
        /// delegate.
        /// </summary>
        public void add_BrowseInCodeAsked(__CDesignerAnalyzer_BrowseInCodeAskedEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __CDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __CDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_BrowseInCodeAskedDelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Removes at most one helper, the first one whose BrowseInCodeAsked delegate equals obj.
        /// </summary>
        public void remove_BrowseInCodeAsked(
          __CDesignerAnalyzer_BrowseInCodeAskedEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __CDesignerAnalyzer_SinkHelper aEventSinkHelper = (__CDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_BrowseInCodeAskedDelegate != null && aEventSinkHelper.m_BrowseInCodeAskedDelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        // Releases the connection only when this removal emptied the shared list.
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Lazily connects if needed, then advises a helper that carries only the
        /// BrowseInCodeDiffSize delegate.
        /// </summary>
        public void add_BrowseInCodeDiffSize(__CDesignerAnalyzer_BrowseInCodeDiffSizeEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __CDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __CDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_BrowseInCodeDiffSizeDelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Removes at most one helper, the first one whose BrowseInCodeDiffSize delegate equals
        /// obj; no match leaves everything as it was.
        /// </summary>
        public void remove_BrowseInCodeDiffSize(
          __CDesignerAnalyzer_BrowseInCodeDiffSizeEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __CDesignerAnalyzer_SinkHelper aEventSinkHelper = (__CDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_BrowseInCodeDiffSizeDelegate != null && aEventSinkHelper.m_BrowseInCodeDiffSizeDelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        // As in the other removes, a list that held one helper before this call
                        // means the connection is no longer needed.
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException for a non-null object that does not implement
        /// IConnectionPointContainer, so a wrong container fails here rather than at the first add.
        /// </summary>
        public __CDesignerAnalyzer_EventProvider(object aContainer) {
            this.m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)aContainer);
        }

        /// <summary>
        /// Unadvises every helper that is still advised and releases the connection point, as the
        /// last remove does. A later add connects again.
        /// </summary>
        public void Dispose() {
            // Takes the same lock as add and remove, so no subscription can change midway through
            // disconnection.
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                // When already disconnected (never subscribed, last subscription removed, or
                // disposed before), only SuppressFinalize runs, so a second call does nothing
                // more.
                if (this.m_ConnectionPoint != null) {
                    // Each helper still in the list is unadvised by its own cookie before the
                    // connection point itself is released.
                    foreach (__CDesignerAnalyzer_SinkHelper aEventSinkHelper in this.m_aEventSinkHelpers)
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                    Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
            // Runs outside the lock and whether or not anything was connected.
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the second event source. Several of its methods take ref parameters, so a
    /// subscriber can change values that the source sees after the call returns.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class __DocDesignerAnalyzer_SinkHelper : __DocDesignerAnalyzer {
        /// <summary>
        /// Set only by add_FindMenuPopupAsked. As with the other helper class, each instance gets
        /// one delegate from its provider.
        /// </summary>
        public __DocDesignerAnalyzer_FindMenuPopupAskedEventHandler m_FindMenuPopupAskedDelegate;
        public __DocDesignerAnalyzer_FindSelectInCodeEventHandler m_FindSelectInCodeDelegate;
        public __DocDesignerAnalyzer_NewFindDAEventHandler m_NewFindDADelegate;
        public __DocDesignerAnalyzer_RefreshEventHandler m_RefreshDelegate;
        public __DocDesignerAnalyzer_CollapseAllEventHandler m_CollapseAllDelegate;
        public __DocDesignerAnalyzer_ExpandAllEventHandler m_ExpandAllDelegate;
        public __DocDesignerAnalyzer_ClearAllEventHandler m_ClearAllDelegate;
        /// <summary>
        /// Cookie from Advise, passed back to Unadvise by remove and Dispose.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Every argument is passed by reference to the delegate, so assignments made in the
        /// handler flow back through this call to the source. With no subscriber, the values come
        /// back unchanged.
        /// </summary>
        public void FindMenuPopupAsked(
          ref float x,
          ref float y,
          ref bool option1,
          ref int value,
          ref bool option2,
          ref string text) {
            if (this.m_FindMenuPopupAskedDelegate != null) {
                this.m_FindMenuPopupAskedDelegate(ref x, ref y, ref option1, ref value, ref option2, ref text);
            }
        }

        /// <summary>
        /// target is by reference, so a handler can replace the object that the source receives
        /// back.
        /// </summary>
        public void FindSelectInCode(ref object target) {
            if (this.m_FindSelectInCodeDelegate != null) {
                this.m_FindSelectInCodeDelegate(ref target);
            }
        }

        /// <summary>
        /// Parameterless notification; the helper adds nothing beyond the null check.
        /// </summary>
        public void NewFindDA() {
            if (this.m_NewFindDADelegate != null) {
                this.m_NewFindDADelegate();
            }
        }

        /// <summary>
        /// Ignored when this helper was advised for another event.
        /// </summary>
        public void Refresh() {
            if (this.m_RefreshDelegate != null) {
                this.m_RefreshDelegate();
            }
        }

        /// <summary>
        /// Ignored when this helper was advised for another event.
        /// </summary>
        public void CollapseAll() {
            if (this.m_CollapseAllDelegate != null) {
                this.m_CollapseAllDelegate();
            }
        }

        /// <summary>
        /// Ignored when this helper was advised for another event.
        /// </summary>
        public void ExpandAll() {
            if (this.m_ExpandAllDelegate != null) {
                this.m_ExpandAllDelegate();
            }
        }

        /// <summary>
        /// Ignored when this helper was advised for another event.
        /// </summary>
        public void ClearAll() {
            if (this.m_ClearAllDelegate != null) {
                this.m_ClearAllDelegate();
            }
        }

        /// <summary>
        /// Internal, and all seven delegates start null. The provider sets the cookie and exactly
        /// one delegate after Advise.
        /// </summary>
        internal __DocDesignerAnalyzer_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_FindMenuPopupAskedDelegate = null;
            this.m_FindSelectInCodeDelegate = null;
            this.m_NewFindDADelegate = null;
            this.m_RefreshDelegate = null;
            this.m_CollapseAllDelegate = null;
            this.m_ExpandAllDelegate = null;
            this.m_ClearAllDelegate = null;
        }
    }

    /// <summary>
    /// Same mechanism as the first provider, serving seven events that share one helper list and
    /// one connection point. The connection is released only when helpers for all seven events are
    /// gone.
    /// </summary>
    internal sealed class __DocDesignerAnalyzer_EventProvider : __DocDesignerAnalyzer_Event, IDisposable {
        /// <summary>
        /// Weak, so the container can be collected. Init needs it still alive.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Null whenever disconnected. One helper per subscription, across all seven events.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds this source's connection point and starts an empty helper list. It runs only from
        /// an add under the lock, when m_ConnectionPoint is null.
        /// </summary>
        private void Init() {
            IConnectionPoint connectionPoint;
            // Interface ID of the second source's event interface. The sink helper has to
            // implement this interface for Advise to connect it.
            Guid riid = new Guid(new byte[16]
            {
                186,
                194,
                22,
                241,
                172,
                143,
                109,
                69,
                170,
                118,
                117,
                182,
                26,
                239,
                195,
                89
            });
            ((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Connects on first use, then advises a new helper carrying only this handler. Each call
        /// adds a separate advisory, even for a duplicate handler.
        /// </summary>
        public void add_FindMenuPopupAsked(
          __DocDesignerAnalyzer_FindMenuPopupAskedEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                // A fresh helper per subscription lets remove unadvise this one subscription by
                // its own cookie.
                __DocDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __DocDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                // The cookie is stored before the delegate, and both are set before the helper is
                // listed.
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_FindMenuPopupAskedDelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Unsubscribes the first helper whose FindMenuPopupAsked delegate equals obj. An unknown
        /// handler or an empty provider leaves all state as it was.
        /// </summary>
        public void remove_FindMenuPopupAsked(
          __DocDesignerAnalyzer_FindMenuPopupAskedEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                // Read before RemoveAt, so 1 here means the list becomes empty.
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __DocDesignerAnalyzer_SinkHelper aEventSinkHelper = (__DocDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_FindMenuPopupAskedDelegate != null && aEventSinkHelper.m_FindMenuPopupAskedDelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        // Last helper of any of the seven events: release the connection point and
                        // reset both fields, so the next add reconnects through Init.
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same add steps, wiring only m_FindSelectInCodeDelegate.
        /// </summary>
        public void add_FindSelectInCode(__DocDesignerAnalyzer_FindSelectInCodeEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __DocDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __DocDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_FindSelectInCodeDelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Searches only the FindSelectInCode field, so a delegate equal to obj but registered for
        /// another event is not touched.
        /// </summary>
        public void remove_FindSelectInCode(
          __DocDesignerAnalyzer_FindSelectInCodeEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __DocDesignerAnalyzer_SinkHelper aEventSinkHelper = (__DocDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_FindSelectInCodeDelegate != null && aEventSinkHelper.m_FindSelectInCodeDelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same add steps, wiring only m_NewFindDADelegate.
        /// </summary>
        public void add_NewFindDA(__DocDesignerAnalyzer_NewFindDAEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __DocDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __DocDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_NewFindDADelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Removes at most one matching NewFindDA helper; break ends the scan straight after the
        /// list shrinks.
        /// </summary>
        public void remove_NewFindDA(__DocDesignerAnalyzer_NewFindDAEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __DocDesignerAnalyzer_SinkHelper aEventSinkHelper = (__DocDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_NewFindDADelegate != null && aEventSinkHelper.m_NewFindDADelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same add steps, wiring only m_RefreshDelegate.
        /// </summary>
        public void add_Refresh(__DocDesignerAnalyzer_RefreshEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __DocDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __DocDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_RefreshDelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Removes at most one matching Refresh helper.
        /// </summary>
        public void remove_Refresh(__DocDesignerAnalyzer_RefreshEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __DocDesignerAnalyzer_SinkHelper aEventSinkHelper = (__DocDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_RefreshDelegate != null && aEventSinkHelper.m_RefreshDelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        // Other events' helpers keep count above 1, so their shared connection
                        // survives this removal.
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same add steps, wiring only m_CollapseAllDelegate.
        /// </summary>
        public void add_CollapseAll(__DocDesignerAnalyzer_CollapseAllEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __DocDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __DocDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_CollapseAllDelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Removes at most one matching CollapseAll helper.
        /// </summary>
        public void remove_CollapseAll(__DocDesignerAnalyzer_CollapseAllEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __DocDesignerAnalyzer_SinkHelper aEventSinkHelper = (__DocDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_CollapseAllDelegate != null && aEventSinkHelper.m_CollapseAllDelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same add steps, wiring only m_ExpandAllDelegate.
        /// </summary>
        public void add_ExpandAll(__DocDesignerAnalyzer_ExpandAllEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __DocDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __DocDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_ExpandAllDelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Removes at most one matching ExpandAll helper.
        /// </summary>
        public void remove_ExpandAll(__DocDesignerAnalyzer_ExpandAllEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __DocDesignerAnalyzer_SinkHelper aEventSinkHelper = (__DocDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_ExpandAllDelegate != null && aEventSinkHelper.m_ExpandAllDelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same add steps, wiring only m_ClearAllDelegate.
        /// </summary>
        public void add_ClearAll(__DocDesignerAnalyzer_ClearAllEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                __DocDesignerAnalyzer_SinkHelper designerAnalyzerSinkHelper = new __DocDesignerAnalyzer_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise((object)designerAnalyzerSinkHelper, out pdwCookie);
                designerAnalyzerSinkHelper.m_dwCookie = pdwCookie;
                designerAnalyzerSinkHelper.m_ClearAllDelegate = obj;
                this.m_aEventSinkHelpers.Add((object)designerAnalyzerSinkHelper);
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Removes at most one matching ClearAll helper. Example: ClearAll added twice and removed
        /// once leaves one helper, and the connection point stays held.
        /// </summary>
        public void remove_ClearAll(__DocDesignerAnalyzer_ClearAllEventHandler obj) {
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers == null)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index) {
                    __DocDesignerAnalyzer_SinkHelper aEventSinkHelper = (__DocDesignerAnalyzer_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (aEventSinkHelper.m_ClearAllDelegate != null && aEventSinkHelper.m_ClearAllDelegate.Equals((object)obj)) {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                        if (count == 1) {
                            Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Keeps only a weak reference; a non-null container that lacks IConnectionPointContainer
        /// throws here.
        /// </summary>
        public __DocDesignerAnalyzer_EventProvider(object aContainer) {
            this.m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)aContainer);
        }

        /// <summary>
        /// Unadvises every helper that is still advised and releases the connection point, as the
        /// last remove does. A later add connects again.
        /// </summary>
        public void Dispose() {
            // Same lock as the add and remove methods, so disconnection cannot interleave with a
            // subscription change.
            bool lockTaken = false;
            try {
                Monitor.Enter((object)this, ref lockTaken);
                // Skips all work when already disconnected, so repeated calls are no-ops.
                if (this.m_ConnectionPoint != null) {
                    // Unadvises every remaining helper by its cookie, whatever event it serves,
                    // before the connection point is released.
                    foreach (__DocDesignerAnalyzer_SinkHelper aEventSinkHelper in this.m_aEventSinkHelpers)
                        this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                    Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
            // Runs outside the lock on every call.
            GC.SuppressFinalize(this);
        }
    }
}
