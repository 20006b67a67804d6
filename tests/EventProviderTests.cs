/*
 * Checks the event providers against DesignerAnalyzerServer. Handlers must reach only events of
 * their own kind, and duplicate adds and removes are counted per delegate. Ref arguments must come
 * back to the firing code, and disposal or removing the last handler must leave no sink advised.
 * Fire's return value, the number of sinks the server called, measures how many connections a
 * provider holds, while m_Calls records in order which handlers actually ran.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using EvriVel.Stubs;
using Xunit;

namespace EvriVel.Tests {
    /// <summary>
    /// Each test gets its provider as the runtime does, through [ComEventInterface], and has the
    /// server stand-in fire events into the sink helpers that the provider advised.
    /// </summary>
    public class EventProviderTests {
        /// <summary>
        /// xUnit builds a fresh class instance per test, so every test starts with its own server,
        /// holding one connection point per source interface, and an empty call list.
        /// </summary>
        private readonly DesignerAnalyzerServer m_Server = new DesignerAnalyzerServer(typeof(__CDesignerAnalyzer), typeof(__DocDesignerAnalyzer));
        private readonly List<string> m_Calls = new List<string>();

        /// <summary>
        /// A throwing provider constructor surfaces here as a TargetInvocationException, which the
        /// refusal test unwraps.
        /// </summary>
        private static TEvent Events<TEvent>(object server) {
            ComEventInterfaceAttribute attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(TEvent), typeof(ComEventInterfaceAttribute));
            return (TEvent)Activator.CreateInstance(attribute.EventProvider, server);
        }

        [Fact]
        public void CDesignerAnalyzerEventsReachOnlyTheirOwnHandlers() {
            __CDesignerAnalyzer_Event events = Events<__CDesignerAnalyzer_Event>(this.m_Server);
            EnvDTE.ProjectItem form = ProjectItemStub.Create("Form1.cs");
            EnvDTE.ProjectItem module = ProjectItemStub.Create("Module1.vb");
            __CDesignerAnalyzer_OperationAskedEventHandler operationAsked = (operation, argument) => this.m_Calls.Add($"Operation {operation} {argument}");
            events.add_MenuPopupAsked((x, y, option1, option2, value, option3, option4, text) => this.m_Calls.Add($"Menu {x} {y} {option1} {option2} {value} {option3} {option4} {text}"));
            events.add_OperationAsked(operationAsked);
            // Adding the same delegate twice advises two sinks. With the three other adds that
            // makes five sinks, and OperationAsked is recorded twice below.
            events.add_OperationAsked(operationAsked);
            // Assert.Same checks that the handler gets the exact proxy instance that was fired.
            events.add_BrowseInCodeAsked((item, name) => { Assert.Same(form, item); this.m_Calls.Add($"Browse {item.Name} {name}"); });
            events.add_BrowseInCodeDiffSize((item, name, detail) => { Assert.Same(module, item); this.m_Calls.Add($"DiffSize {item.Name} {name} {detail}"); });

            // Fire calls MenuPopupAsked on all five sinks, yet only the menu handler records it,
            // because the sinks made for other events do not pass it on.
            Assert.Equal(5, this.m_Server.Fire<__CDesignerAnalyzer>(s => s.MenuPopupAsked(1.5f, 2.25f, true, false, 7, false, true, "Designer")));
            this.m_Server.Fire<__CDesignerAnalyzer>(s => s.OperationAsked(4, "Analyze"));
            this.m_Server.Fire<__CDesignerAnalyzer>(s => s.BrowseInCodeAsked(form, "button1_Click"));
            this.m_Server.Fire<__CDesignerAnalyzer>(s => s.BrowseInCodeDiffSize(module, "Main", "grown"));

            Assert.Equal(new[] {
                "Menu 1.5 2.25 True False 7 False True Designer",
                "Operation 4 Analyze",
                "Operation 4 Analyze",
                "Browse Form1.cs button1_Click",
                "DiffSize Module1.vb Main grown",
            }, this.m_Calls);
        }

        [Fact]
        public void CDesignerAnalyzerRemoveDetachesTheFirstEqualHelperAndTheLastOrDisposeReleasesTheConnection() {
            __CDesignerAnalyzer_Event events = Events<__CDesignerAnalyzer_Event>(this.m_Server);
            __CDesignerAnalyzer_OperationAskedEventHandler handler = (operation, argument) => this.m_Calls.Add(argument);
            __CDesignerAnalyzer_BrowseInCodeAskedEventHandler browse = (item, name) => this.m_Calls.Add(name);
            // Removing before anything was added must be a no-op. If it advised or threw, the
            // later counts and the test would fail.
            events.remove_OperationAsked(handler);
            events.add_OperationAsked(handler);
            events.add_OperationAsked(handler);
            events.add_BrowseInCodeAsked(browse);

            // These lambdas are new delegates that were never added, so neither remove touches a
            // sink. The count stays three: two OperationAsked helpers and one BrowseInCodeAsked
            // helper.
            events.remove_OperationAsked((operation, argument) => this.m_Calls.Add("never added"));
            events.remove_BrowseInCodeDiffSize((item, name, detail) => this.m_Calls.Add("never added"));
            Assert.Equal(3, this.m_Server.Fire<__CDesignerAnalyzer>(s => s.OperationAsked(1, "all")));
            // One remove detaches only one of the two equal helpers, leaving two sinks. So "all"
            // was recorded twice and "one left" is recorded once.
            events.remove_OperationAsked(handler);
            Assert.Equal(2, this.m_Server.Fire<__CDesignerAnalyzer>(s => s.OperationAsked(1, "one left")));
            events.remove_OperationAsked(handler);
            events.remove_BrowseInCodeAsked(browse);
            // With no handler left on any event, the provider has no sink advised, so Fire reaches
            // nothing and "gone" is never recorded.
            Assert.Equal(0, this.m_Server.Fire<__CDesignerAnalyzer>(s => s.OperationAsked(1, "gone")));

            events.add_OperationAsked(handler);
            Assert.Equal(1, this.m_Server.Fire<__CDesignerAnalyzer>(s => s.OperationAsked(1, "back")));
            events.add_BrowseInCodeAsked(browse);
            ((IDisposable)events).Dispose();
            // Dispose, called while handlers are still attached, drops every sink at once. Neither
            // raised event is recorded, and the list ends with the four earlier entries.
            Assert.Equal(0, this.m_Server.Fire<__CDesignerAnalyzer>(s => { s.OperationAsked(1, "disposed"); s.BrowseInCodeAsked(null, "disposed"); }));
            Assert.Equal(new[] { "all", "all", "one left", "back" }, this.m_Calls);
        }

        [Fact]
        public void DocDesignerAnalyzerEventsReachTheirHandlersAndRefValuesComeBack() {
            __DocDesignerAnalyzer_Event events = Events<__DocDesignerAnalyzer_Event>(this.m_Server);
            object selection = new object();
            events.add_FindMenuPopupAsked((ref float x, ref float y, ref bool option1, ref int value, ref bool option2, ref string text) => {
                this.m_Calls.Add($"FindMenu {x} {y} {option1} {value} {option2} {text}");
                x = 3.5f; y = 4.5f; option1 = false; value = 42; option2 = true; text = "chosen";
            });
            // The server passes null in, and the handler sets the shared selection object, which
            // Assert.Same later finds in selected.
            events.add_FindSelectInCode((ref object target) => { Assert.Null(target); target = selection; });
            events.add_NewFindDA(() => this.m_Calls.Add("NewFindDA"));
            events.add_Refresh(() => this.m_Calls.Add("Refresh"));
            events.add_CollapseAll(() => this.m_Calls.Add("CollapseAll"));
            events.add_ExpandAll(() => this.m_Calls.Add("ExpandAll"));
            events.add_ClearAll(() => this.m_Calls.Add("ClearAll"));

            float fx = 1.5f, fy = 2.5f;
            bool first = true, second = false;
            int found = 7;
            string label = "find";
            // The locals are captured by the lambda, so the ref writes made by the handler land in
            // them and are checked after all the firing.
            this.m_Server.Fire<__DocDesignerAnalyzer>(s => s.FindMenuPopupAsked(ref fx, ref fy, ref first, ref found, ref second, ref label));
            object selected = null;
            this.m_Server.Fire<__DocDesignerAnalyzer>(s => s.FindSelectInCode(ref selected));
            // This callback raises all five methods on each of the five sinks, yet each sink
            // forwards only its own event, so each is recorded once.
            this.m_Server.Fire<__DocDesignerAnalyzer>(s => { s.NewFindDA(); s.Refresh(); s.CollapseAll(); s.ExpandAll(); s.ClearAll(); });

            Assert.Equal((3.5f, 4.5f, false, 42, true, "chosen"), (fx, fy, first, found, second, label));
            Assert.Same(selection, selected);
            // FindSelectInCode's handler records nothing, so it does not appear in the list.
            Assert.Equal(new[] { "FindMenu 1.5 2.5 True 7 False find", "NewFindDA", "Refresh", "CollapseAll", "ExpandAll", "ClearAll" }, this.m_Calls);
        }

        [Fact]
        public void DocDesignerAnalyzerRemoveDetachesTheFirstEqualHelperAndTheLastOrDisposeReleasesTheConnection() {
            __DocDesignerAnalyzer_Event events = Events<__DocDesignerAnalyzer_Event>(this.m_Server);
            __DocDesignerAnalyzer_RefreshEventHandler refresh = () => this.m_Calls.Add("Refresh");
            __DocDesignerAnalyzer_ClearAllEventHandler clearAll = () => this.m_Calls.Add("ClearAll");
            events.remove_Refresh(refresh);
            events.add_Refresh(refresh);
            events.add_Refresh(refresh);
            events.add_ClearAll(clearAll);

            events.remove_Refresh(() => this.m_Calls.Add("never added"));
            events.remove_ExpandAll(() => this.m_Calls.Add("never added"));
            // One of the two equal Refresh helpers remains, plus the ClearAll helper, giving two
            // sinks, and each event is recorded once.
            events.remove_Refresh(refresh);
            Assert.Equal(2, this.m_Server.Fire<__DocDesignerAnalyzer>(s => { s.Refresh(); s.ClearAll(); }));
            events.remove_Refresh(refresh);
            events.remove_ClearAll(clearAll);
            Assert.Equal(0, this.m_Server.Fire<__DocDesignerAnalyzer>(s => s.Refresh()));

            events.add_ClearAll(clearAll);
            // The provider accepts adds again after its last handler was removed, advising one new
            // sink.
            Assert.Equal(1, this.m_Server.Fire<__DocDesignerAnalyzer>(s => s.ClearAll()));
            events.add_Refresh(refresh);
            ((IDisposable)events).Dispose();
            Assert.Equal(0, this.m_Server.Fire<__DocDesignerAnalyzer>(s => { s.Refresh(); s.ClearAll(); }));
            Assert.Equal(new[] { "Refresh", "ClearAll", "ClearAll" }, this.m_Calls);
        }

        [Fact]
        public void ASourceWithoutTheConnectionPointIsRefused() {
            // A plain object offers no connection points. The test expects the provider
            // constructor's InvalidCastException, wrapped by Activator in a
            // TargetInvocationException.
            Assert.IsType<InvalidCastException>(Assert.Throws<TargetInvocationException>(() => Events<__CDesignerAnalyzer_Event>(new object())).InnerException);
            Assert.IsType<InvalidCastException>(Assert.Throws<TargetInvocationException>(() => Events<__DocDesignerAnalyzer_Event>(new object())).InnerException);

            // A server made with no source interfaces is accepted when the provider is
            // constructed. The failure comes only when an add asks for the connection point.
            DesignerAnalyzerServer server = new DesignerAnalyzerServer();
            __CDesignerAnalyzer_Event analyzer = Events<__CDesignerAnalyzer_Event>(server);
            __DocDesignerAnalyzer_Event doc = Events<__DocDesignerAnalyzer_Event>(server);
            __CDesignerAnalyzer_OperationAskedEventHandler operationAsked = (operation, argument) => { };
            // The two rounds show that the refusal repeats, with the same COMException and
            // CONNECT_E_NOCONNECTION each time.
            for (int attempt = 0; attempt < 2; ++attempt) {
                Assert.Equal(DesignerAnalyzerServer.CONNECT_E_NOCONNECTION, Assert.Throws<COMException>(() => analyzer.add_OperationAsked(operationAsked)).ErrorCode);
                Assert.Equal(DesignerAnalyzerServer.CONNECT_E_NOCONNECTION, Assert.Throws<COMException>(() => doc.add_Refresh(() => { })).ErrorCode);
            }
            // Removing a handler whose add failed completes without throwing.
            analyzer.remove_OperationAsked(operationAsked);
        }
    }
}
