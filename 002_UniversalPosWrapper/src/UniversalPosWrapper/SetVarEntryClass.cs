/*
 * Holds one variable entry as plain public fields: type, name and value strings plus a clear flag,
 * all set together by the constructor.
 */
using System;

namespace UniversalPosWrapper
{
  public class SetVarEntryClass
  {
    public String VarType="";

    public String VarName="";

    public string VarValue="";

    public bool VarClear;

    public SetVarEntryClass(string vartype, string varname, string varvalue, bool varclear)
    {
      VarType = vartype;
      VarName = varname;
      VarValue = varvalue;
      VarClear = varclear;
    }
  }
}
