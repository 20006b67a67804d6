/*
 * Runs both designer-analyzer event sets end to end against DesignerAnalyzerServer: it gets an
 * event provider for each event interface the way the runtime would, attaches one console-printing
 * handler per event, fires every event, then detaches them all and fires again. The handlers for
 * the ref-parameter events overwrite their arguments, and FireAll prints the values the server
 * sees afterwards. The last step re-adds one handler and fires again.
 */
using System;
using System.Runtime.InteropServices;
using EvriVel.Stubs;

namespace EvriVel.Example {
    /// <summary>
    /// Does the runtime's part: finds each provider through [ComEventInterface], attaches handlers,
    /// and has the server stand-in fire every event.
    /// </summary>
    internal static class Program {
        /// <summary>
        /// Reads the [ComEventInterface] attribute on TEvent and constructs its EventProvider type
        /// with the server as the only constructor argument. If that constructor throws,
        /// Activator.CreateInstance rethrows the exception wrapped in a TargetInvocationException.
        /// </summary>
        private static TEvent Events<TEvent>(object server) {
            ComEventInterfaceAttribute attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(TEvent), typeof(ComEventInterfaceAttribute));
            return (TEvent)Activator.CreateInstance(attribute.EventProvider, server);
        }

        private static void Main() {
            // The server is built with both source interfaces, so it holds a connection point for
            // each GUID. Each provider asks for its own one, and an add on a server without it
            // fails with CONNECT_E_NOCONNECTION.
            DesignerAnalyzerServer server = new DesignerAnalyzerServer(typeof(__CDesignerAnalyzer), typeof(__DocDesignerAnalyzer));
            __CDesignerAnalyzer_Event analyzer = Events<__CDesignerAnalyzer_Event>(server);
            __DocDesignerAnalyzer_Event doc = Events<__DocDesignerAnalyzer_Event>(server);

            __CDesignerAnalyzer_MenuPopupAskedEventHandler menuPopupAsked = (x, y, option1, option2, value, option3, option4, text) =>
                Console.WriteLine($"MenuPopupAsked({x}, {y}, {option1}, {option2}, {value}, {option3}, {option4}, \"{text}\")");
            __CDesignerAnalyzer_OperationAskedEventHandler operationAsked = (operation, argument) =>
                Console.WriteLine($"OperationAsked({operation}, \"{argument}\")");
            __CDesignerAnalyzer_BrowseInCodeAskedEventHandler browseInCodeAsked = (item, name) =>
                Console.WriteLine($"BrowseInCodeAsked({item.Name}, \"{name}\")");
            __CDesignerAnalyzer_BrowseInCodeDiffSizeEventHandler browseInCodeDiffSize = (item, name, detail) =>
                Console.WriteLine($"BrowseInCodeDiffSize({item.Name}, \"{name}\", \"{detail}\")");
            // The delegate declares ref parameters, so the lambda lists each parameter with ref
            // and its type. The values assigned on the last line are what FireAll reads back.
            __DocDesignerAnalyzer_FindMenuPopupAskedEventHandler findMenuPopupAsked = (ref float x, ref float y, ref bool option1, ref int value, ref bool option2, ref string text) => {
                Console.WriteLine($"FindMenuPopupAsked({x}, {y}, {option1}, {value}, {option2}, \"{text}\")");
                x = 30.5f; y = 40.25f; option1 = false; value = 99; option2 = true; text = "chosen";
            };
            // target arrives as null from FireAll, hence the ?? fallback for printing. The string
            // assigned here is what the server then holds.
            __DocDesignerAnalyzer_FindSelectInCodeEventHandler findSelectInCode = (ref object target) => {
                Console.WriteLine($"FindSelectInCode({target ?? "null"})");
                target = "Form1.cs, line 42";
            };
            __DocDesignerAnalyzer_NewFindDAEventHandler newFindDA = () => Console.WriteLine("NewFindDA()");
            __DocDesignerAnalyzer_RefreshEventHandler refresh = () => Console.WriteLine("Refresh()");
            __DocDesignerAnalyzer_CollapseAllEventHandler collapseAll = () => Console.WriteLine("CollapseAll()");
            __DocDesignerAnalyzer_ExpandAllEventHandler expandAll = () => Console.WriteLine("ExpandAll()");
            __DocDesignerAnalyzer_ClearAllEventHandler clearAll = () => Console.WriteLine("ClearAll()");

            // These locals are kept so that the remove calls below can pass equal delegates. The
            // tests show that each add advises its own sink on the server.
            analyzer.add_MenuPopupAsked(menuPopupAsked);
            analyzer.add_OperationAsked(operationAsked);
            analyzer.add_BrowseInCodeAsked(browseInCodeAsked);
            analyzer.add_BrowseInCodeDiffSize(browseInCodeDiffSize);
            doc.add_FindMenuPopupAsked(findMenuPopupAsked);
            doc.add_FindSelectInCode(findSelectInCode);
            doc.add_NewFindDA(newFindDA);
            doc.add_Refresh(refresh);
            doc.add_CollapseAll(collapseAll);
            doc.add_ExpandAll(expandAll);
            doc.add_ClearAll(clearAll);

            Console.WriteLine("== firing every event");
            FireAll(server);

            analyzer.remove_MenuPopupAsked(menuPopupAsked);
            analyzer.remove_OperationAsked(operationAsked);
            analyzer.remove_BrowseInCodeAsked(browseInCodeAsked);
            analyzer.remove_BrowseInCodeDiffSize(browseInCodeDiffSize);
            doc.remove_FindMenuPopupAsked(findMenuPopupAsked);
            doc.remove_FindSelectInCode(findSelectInCode);
            doc.remove_NewFindDA(newFindDA);
            doc.remove_Refresh(refresh);
            doc.remove_CollapseAll(collapseAll);
            doc.remove_ExpandAll(expandAll);
            doc.remove_ClearAll(clearAll);

            Console.WriteLine("== after removing every handler");
            // With every handler removed, the count is the number of sinks still advised. The
            // tests expect zero once a provider's last handler is gone.
            Console.WriteLine($"MenuPopupAsked reached {server.Fire<__CDesignerAnalyzer>(s => s.MenuPopupAsked(1, 2, true, false, 3, true, false, "none"))} sinks");
            Console.WriteLine($"Refresh reached {server.Fire<__DocDesignerAnalyzer>(s => s.Refresh())} sinks");

            Console.WriteLine("== after adding OperationAsked again");
            // An add after everything was removed advises afresh, so this fire reaches a single
            // sink.
            analyzer.add_OperationAsked(operationAsked);
            Console.WriteLine($"OperationAsked reached {server.Fire<__CDesignerAnalyzer>(s => s.OperationAsked(8, "again"))} sinks");
        }

        private static void FireAll(DesignerAnalyzerServer server) {
            // The project items answer only Name, which is all the browse handlers read.
            EnvDTE.ProjectItem form = ProjectItemStub.Create("Form1.cs");
            EnvDTE.ProjectItem module = ProjectItemStub.Create("Module1.vb");
            // The arguments map in order onto x, y, option1, option2, value, option3, option4 and
            // text, and the handler prints them in that order.
            server.Fire<__CDesignerAnalyzer>(s => s.MenuPopupAsked(12.5f, 7.75f, true, false, 3, false, true, "Designer"));
            server.Fire<__CDesignerAnalyzer>(s => s.OperationAsked(5, "Analyze"));
            server.Fire<__CDesignerAnalyzer>(s => s.BrowseInCodeAsked(form, "button1_Click"));
            server.Fire<__CDesignerAnalyzer>(s => s.BrowseInCodeDiffSize(module, "Main", "size changed"));

            // These locals are captured by the Fire lambdas and passed by ref, so after Fire they
            // hold what the handler wrote: 30.5, 40.25, False, 99, True and "chosen".
            float x = 1.5f, y = 2.5f;
            bool option1 = true, option2 = false;
            int value = 7;
            string text = "find";
            server.Fire<__DocDesignerAnalyzer>(s => s.FindMenuPopupAsked(ref x, ref y, ref option1, ref value, ref option2, ref text));
            Console.WriteLine($"  server reads back: x={x}, y={y}, option1={option1}, value={value}, option2={option2}, text=\"{text}\"");
            object target = null;
            server.Fire<__DocDesignerAnalyzer>(s => s.FindSelectInCode(ref target));
            Console.WriteLine($"  server reads back: target={target}");
            server.Fire<__DocDesignerAnalyzer>(s => s.NewFindDA());
            server.Fire<__DocDesignerAnalyzer>(s => s.Refresh());
            server.Fire<__DocDesignerAnalyzer>(s => s.CollapseAll());
            server.Fire<__DocDesignerAnalyzer>(s => s.ExpandAll());
            server.Fire<__DocDesignerAnalyzer>(s => s.ClearAll());
        }
    }
}
