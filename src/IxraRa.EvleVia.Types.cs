/*
 * Declares the COM contract of two event sources. Each source has a dispatch source interface
 * whose methods the server calls, and one delegate per source method with the same parameter list.
 * Each also has an _Event interface of add_/remove_ pairs, which [ComEventInterface] ties to a
 * provider class. A handler is hooked up only through a provider's add method, and when an event
 * is raised on a sink the call ends in the handlers of the matching delegate type.
 */
using System;
using System.Runtime.InteropServices;

namespace EvriVel {
    /// <summary>
    /// Source interface of the designer-analyzer events. The sink helper implements it, and its
    /// GUID is the riid that __CDesignerAnalyzer_EventProvider.Init asks the server for.
    /// </summary>
    [ComImport, Guid("3007690A-3FCE-4E12-8EA5-3F0EF2B18AF7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface __CDesignerAnalyzer {
        /// <summary>
        /// Parameter order must match the delegate's. The tests fire 1.5f, 2.25f, true, false, 7,
        /// false, true, "Designer" and expect the handler to see the same values in the same
        /// positions.
        /// </summary>
        void MenuPopupAsked(float x, float y, bool option1, bool option2, int value, bool option3, bool option4, string text);
        void OperationAsked(short operation, string argument);
        /// <summary>
        /// The tests assert that the handler receives the very ProjectItem instance that the server
        /// fired with.
        /// </summary>
        void BrowseInCodeAsked(EnvDTE.ProjectItem item, string name);
        void BrowseInCodeDiffSize(EnvDTE.ProjectItem item, string name, string detail);
    }

    /// <summary>
    /// Each delegate mirrors its source method's parameters exactly, so a raised call can be handed
    /// to the handler argument for argument.
    /// </summary>
    public delegate void __CDesignerAnalyzer_MenuPopupAskedEventHandler(float x, float y, bool option1, bool option2, int value, bool option3, bool option4, string text);
    public delegate void __CDesignerAnalyzer_OperationAskedEventHandler(short operation, string argument);
    public delegate void __CDesignerAnalyzer_BrowseInCodeAskedEventHandler(EnvDTE.ProjectItem item, string name);
    public delegate void __CDesignerAnalyzer_BrowseInCodeDiffSizeEventHandler(EnvDTE.ProjectItem item, string name, string detail);

    /// <summary>
    /// The add and remove side of __CDesignerAnalyzer. The attribute names the provider that
    /// implements it for a given event source.
    /// </summary>
    [ComEventInterface(typeof(__CDesignerAnalyzer), typeof(__CDesignerAnalyzer_EventProvider))]
    public interface __CDesignerAnalyzer_Event {
        /// <summary>
        /// Adding the same delegate twice gives two subscriptions, and one remove takes away only
        /// one of them. Removing a delegate that was never added changes nothing, as the tests
        /// check.
        /// </summary>
        void add_MenuPopupAsked(__CDesignerAnalyzer_MenuPopupAskedEventHandler obj);
        void remove_MenuPopupAsked(__CDesignerAnalyzer_MenuPopupAskedEventHandler obj);
        void add_OperationAsked(__CDesignerAnalyzer_OperationAskedEventHandler obj);
        void remove_OperationAsked(__CDesignerAnalyzer_OperationAskedEventHandler obj);
        void add_BrowseInCodeAsked(__CDesignerAnalyzer_BrowseInCodeAskedEventHandler obj);
        void remove_BrowseInCodeAsked(__CDesignerAnalyzer_BrowseInCodeAskedEventHandler obj);
        void add_BrowseInCodeDiffSize(__CDesignerAnalyzer_BrowseInCodeDiffSizeEventHandler obj);
        void remove_BrowseInCodeDiffSize(__CDesignerAnalyzer_BrowseInCodeDiffSizeEventHandler obj);
    }

    /// <summary>
    /// Source interface of the document designer-analyzer events; its GUID is the riid of
    /// __DocDesignerAnalyzer_EventProvider.Init.
    /// </summary>
    [ComImport, Guid("F116C2BA-8FAC-456D-AA76-75B61AEFC359"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface __DocDesignerAnalyzer {
        /// <summary>
        /// Every parameter is by ref, so values a handler assigns come back to whoever raised the
        /// event, as the tests check after firing.
        /// </summary>
        void FindMenuPopupAsked(ref float x, ref float y, ref bool option1, ref int value, ref bool option2, ref string text);
        /// <summary>
        /// target can arrive null, and a handler may replace it with any object, which the caller
        /// then sees.
        /// </summary>
        void FindSelectInCode(ref object target);
        void NewFindDA();
        void Refresh();
        void CollapseAll();
        void ExpandAll();
        void ClearAll();
    }

    /// <summary>
    /// These delegates keep the ref modifiers of their source methods, so that assignments made by
    /// handlers flow back.
    /// </summary>
    public delegate void __DocDesignerAnalyzer_FindMenuPopupAskedEventHandler(ref float x, ref float y, ref bool option1, ref int value, ref bool option2, ref string text);
    public delegate void __DocDesignerAnalyzer_FindSelectInCodeEventHandler(ref object target);
    public delegate void __DocDesignerAnalyzer_NewFindDAEventHandler();
    public delegate void __DocDesignerAnalyzer_RefreshEventHandler();
    public delegate void __DocDesignerAnalyzer_CollapseAllEventHandler();
    public delegate void __DocDesignerAnalyzer_ExpandAllEventHandler();
    public delegate void __DocDesignerAnalyzer_ClearAllEventHandler();

    /// <summary>
    /// The add and remove side of __DocDesignerAnalyzer, joined to its provider by the attribute.
    /// </summary>
    [ComEventInterface(typeof(__DocDesignerAnalyzer), typeof(__DocDesignerAnalyzer_EventProvider))]
    public interface __DocDesignerAnalyzer_Event {
        /// <summary>
        /// The add and remove rules are the same as for __CDesignerAnalyzer_Event. The tests also
        /// check that disposing the provider object ends every subscription.
        /// </summary>
        void add_FindMenuPopupAsked(__DocDesignerAnalyzer_FindMenuPopupAskedEventHandler obj);
        void remove_FindMenuPopupAsked(__DocDesignerAnalyzer_FindMenuPopupAskedEventHandler obj);
        void add_FindSelectInCode(__DocDesignerAnalyzer_FindSelectInCodeEventHandler obj);
        void remove_FindSelectInCode(__DocDesignerAnalyzer_FindSelectInCodeEventHandler obj);
        void add_NewFindDA(__DocDesignerAnalyzer_NewFindDAEventHandler obj);
        void remove_NewFindDA(__DocDesignerAnalyzer_NewFindDAEventHandler obj);
        void add_Refresh(__DocDesignerAnalyzer_RefreshEventHandler obj);
        void remove_Refresh(__DocDesignerAnalyzer_RefreshEventHandler obj);
        void add_CollapseAll(__DocDesignerAnalyzer_CollapseAllEventHandler obj);
        void remove_CollapseAll(__DocDesignerAnalyzer_CollapseAllEventHandler obj);
        void add_ExpandAll(__DocDesignerAnalyzer_ExpandAllEventHandler obj);
        void remove_ExpandAll(__DocDesignerAnalyzer_ExpandAllEventHandler obj);
        void add_ClearAll(__DocDesignerAnalyzer_ClearAllEventHandler obj);
        void remove_ClearAll(__DocDesignerAnalyzer_ClearAllEventHandler obj);
    }
}
