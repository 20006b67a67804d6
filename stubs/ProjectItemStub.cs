// Stand-in for a Visual Studio project item (EnvDTE.ProjectItem), which only a running Visual
// Studio hands out. It answers Name and refuses every other member.
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace EvriVel.Stubs {
    public sealed class ProjectItemStub : RealProxy {
        private readonly string m_Name;

        private ProjectItemStub(string name) : base(typeof(EnvDTE.ProjectItem)) {
            this.m_Name = name;
        }

        public static EnvDTE.ProjectItem Create(string name) {
            return (EnvDTE.ProjectItem)new ProjectItemStub(name).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg) {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            if (call.MethodName == "get_Name")
                return new ReturnMessage(this.m_Name, null, 0, call.LogicalCallContext, call);
            return new ReturnMessage(new NotSupportedException(call.MethodName), call);
        }
    }
}
