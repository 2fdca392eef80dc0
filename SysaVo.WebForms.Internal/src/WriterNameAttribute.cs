/*
 * Class-level attribute holding a writer name fixed by the constructor; ToString returns that
 * name, so it is null when null was passed.
 */
using System;

namespace SysaVo.WebForms.Internal {
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class WriterNameAttribute : Attribute {
    private string writerName = null;
    public string Name {
      get {return writerName;}
      private set {writerName = value;}
    }

    public WriterNameAttribute(string name) {
      Name = name;
    }
    public override string ToString() {
      return Name;
    }
  }
}
