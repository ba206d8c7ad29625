// Stand-in for the Windows script control (MSScriptControl.ScriptControlClass, a COM component with
// no build off Windows): it keeps the members that RSAEncryptByJs calls and runs the code through Jint.
using Jint;

namespace MSScriptControl
{
    public class ScriptControlClass
    {
        private readonly Engine engine = new Engine();

        public string Language { get; set; }

        public void AddCode(string Code)
        {
            engine.Execute(Code);
        }

        public object Run(string ProcedureName, ref object[] Parameters)
        {
            return engine.Invoke(ProcedureName, Parameters).ToObject();
        }
    }
}
