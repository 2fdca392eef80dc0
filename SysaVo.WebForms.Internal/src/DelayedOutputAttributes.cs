/*
 * Serializable holder for a class name, a parameter string and an integer type, each a plain
 * get/set property over a private field.
 */
using System;

namespace SysaVo.WebForms.Internal {
  [Serializable]
  public sealed class DelayedOutputAttributes {
    string a;
    string b;
    int c;
    public string ClassName {
      get { return a; }
      set { a = value; }
    }
    public string Param {
      get { return b; }
      set { b = value; }
    }
    public int Type {
      get { return c; }
      set { c = value; }
    }
  }
}
