/*
 * Reconstructs a persisted object graph from a binary stream, reading each value in the order and
 * width it was written, because the stream stores no names. Start must run first. It checks the
 * header, records the saved application name and namespace, and sets the assembly and namespace
 * used to resolve types. Objects, types and assemblies are stored as ids in one ObjectCache, so an
 * id seen again yields the instance already built. SetValue drives object reading: it reads a tag
 * byte, resolves the type, then creates or reuses an instance and fills it through SetData,
 * IPersistable or collection items.
 */
namespace DravoTec.WinForms {
  using System;

  using System.IO;
  using System.Drawing;
  using System.Reflection;

  using DravoTec.WinForms.Internal;

  internal sealed class BinaryPersistenceReader : PersistenceBase, IPersistBase {
    BinaryReader br;
    /// <summary>
    /// Maps stream ids to objects, types and assemblies already read; one cache serves all three
    /// kinds because the ids share one sequence in the reads below.
    /// </summary>
    ObjectCache m_objs;
    /// <summary>
    /// Application name and namespace from the stream header, set by Start; type resolution
    /// compares against them.
    /// </summary>
    string appName;
    string myNS;
    string appNS;
    Assembly myAssembly;
    /// <summary>
    /// True when the low byte of the stream version is 1; selects SerializationHelpers.FindType
    /// over a plain full-name lookup.
    /// </summary>
    bool sameVersion;

    public BinaryPersistenceReader (Stream stream) {
      this.br = new BinaryReader (stream);
      m_objs = new ObjectCache ();
    }

    /// <summary>
    /// The name and default arguments are ignored by every primitive overload; only the call order
    /// decides which bytes are consumed.
    /// </summary>
    public bool Serialize(string name, ref bool value, bool defValue) {
      value = br.ReadBoolean();
      return true;
    }
    bool IPersistBase.Serialize(string name, ref int value, int defValue) {
      value = br.ReadInt32();
      return true;
    }
    bool IPersistBase.Serialize(string name, ref short value, short defValue) {
      value = br.ReadInt16();
      return true;
    }
    bool IPersistBase.Serialize(string name, ref double value, double defValue) {
      value = br.ReadDouble();
      return true;
    }
    bool IPersistBase.Serialize(string name, ref float value, float defValue) {
      value = br.ReadSingle();
      return true;
    }
    /// <summary>
    /// A marker byte precedes the string: 0 means null and no string follows, and any other value
    /// means a length-prefixed string follows.
    /// </summary>
    public bool Serialize(string name, ref string value) {
      byte b = br.ReadByte();
      switch (b) {
      case 0: value = null; break;
      default: value = br.ReadString();break;
      }
      return true;
    }
    /// <summary>
    /// Goes through the tagged SetValue path with id 0, so the color is not cached; without Merge
    /// the passed-in value is discarded first.
    /// </summary>
    bool IPersistBase.Serialize(string name, ref Color value) {
      value = (Color)SetValue(value, "A", 0, 0L);
      return true;
    }
    bool IPersistBase.Serialize(string name, ref Point value) {
      value.X = br.ReadInt32();
      value.Y = br.ReadInt32();
      return true;
    }
    /// <summary>
    /// Layout is an Int32 byte count followed by the encoded image; a count of 0 means null. The
    /// previous image is disposed before it is replaced.
    /// </summary>
    bool IPersistBase.Serialize(string name, ref Image value) {
      int c = br.ReadInt32();
      if (value != null)
        value.Dispose();
      if (c == 0) {
        value = null;
      } else {
        byte [] buf = new byte [c];
        br.Read(buf, 0, c);
        // The MemoryStream is not disposed here; Image.FromStream needs its stream open for the
        // image's lifetime.
        MemoryStream ms = new MemoryStream(buf);
        value = Image.FromStream(ms);
      }
      return true;
    }
    /// <summary>
    /// Fonts are shared by id. A zero or already cached id returns that font with false and reads
    /// nothing more; otherwise the family-name count, names, size and style follow.
    /// </summary>
    bool IPersistBase.Serialize(string name, ref Font value) {
      long objid;
      bool inList;
      object o = Serialize(out inList, out objid);
      if (!inList) {
        value = (Font)o;
        return false;
      }
      int n = 0;
      ((IPersistBase)this).Serialize(name, ref n, 1);
      string [] ss = new string [n];
      for (int i = 0; i < n; i++) {
        string s = null;
        Serialize(name, ref s);
        ss[i] = s;
      }
      float emSize = 8;
      ((IPersistBase)this).Serialize(name, ref emSize, 8);
      FontStyle style = FontStyle.Regular;
      style = (FontStyle)ReadEnum(name, (Enum)style, (Enum)FontStyle.Regular);
      // Only the first family name is used. The font is then registered so later references to the
      // same id reuse it.
      value = new Font(ss[0], emSize, style, GraphicsUnit.Point);
      m_objs.SetObject(value, objid);
      return true;
    }

    /// <summary>
    /// Width follows the enum's underlying type: an int-based enum such as FontStyle reads 4 bytes,
    /// and any other reads 8. defValue is ignored.
    /// </summary>
    public Enum ReadEnum(string name, Enum value, Enum defValue) {
      ulong l;
      if (Enum.GetUnderlyingType(value.GetType()) == typeof(int))
        l = br.ReadUInt32();
      else
        l = br.ReadUInt64();
      return (Enum)Enum.ToObject(value.GetType(), l);
    }
    Enum IPersistBase.Serialize(string name, Enum value, Enum defValue) {
      return ReadEnum(name, value, defValue);
    }
    public object Serialize(string name, object value, string valueName, ObjFlags flags) {
      bool inList;
      long objId;
      object o = Serialize(out inList, out objId);
      if (!inList)
        return o;
      // A value name marks the object as a list element for SetValue.
      if (valueName != null)
        flags |= ObjFlags.ListElement;

      return SetValue(value, valueName, flags, objId);
    }

    /// <summary>
    /// The header must start with the characters of name; the first mismatch returns false before
    /// anything else is read.
    /// </summary>
    public bool Start(object root, string name, PersFlags perflags) {
      int n = name.Length;
      char [] cname = br.ReadChars(n);
      for (int i = 0; i < n; i++) {
        if (cname[i] != name[i])
          return false;
      }
      // Without a root, myAssembly and myNS stay unset, and type lookups that fall back to them
      // depend on that.
      if (root != null)
        SetMyAssembly(root.GetType());
      ushort version = br.ReadUInt16();
      // The Int32 after the version is read only to advance the stream.
      br.ReadInt32();
      // Example: version 0x0201 has low byte 1, so sameVersion is true and type versions are
      // ignored; 0x0102 gives false.
      if ((version & 0xff) != 1)
        this.sameVersion = false;
      else {
        flags |= PersFlags.IgnoreTypeVersion;
        sameVersion = true;
      }
      appName = br.ReadString();
      appNS = br.ReadString();
      return true;
    }

    bool SetMyAssembly(Type t) {
      if (t == null)
        return false;
      myAssembly = t.Assembly;
      myNS = t.Namespace;
      return true;
    }
    public void Dispose() {
    }

    /// <summary>
    /// This reader always answers false.
    /// </summary>
    public bool CanSerialize(string name) {
      return false;
    }
    /// <summary>
    /// Reads an object id. 0 gives null. A cached id gives the cached object. In both cases inList
    /// is false and nothing more is read. inList true means the id is new and the caller must read
    /// the body and register it.
    /// </summary>
    object Serialize(out bool inList, out long objId) {
      objId = br.ReadInt64();
      if (objId == 0) {
        inList = false;
        return null;
      }
      object value = m_objs.GetObject(objId);
      if (value != null) {
        inList = false;
        return value;
      }
      inList = true;
      return null;
    }
    /// <summary>
    /// Reads a type reference. After the id, a boolean saying whether assembly data follows is
    /// always read, even when the type is cached, so the stream stays aligned.
    /// </summary>
    Type Serialize(object root, string actualType, out bool inList, out long objId) {
      inList = true;
      objId = br.ReadInt64();
      if (objId == 0)
        return null;

      Type t = (Type)m_objs.GetObject(objId);
      bool hasAssembly = br.ReadBoolean();
      if (t != null) {
        inList = false;
        return t;
      }

      // Without assembly data, the type is the root's own type, or actualType looked up under myNS
      // in myAssembly.
      if (!hasAssembly) {
        if (root == null)
          t = myAssembly.GetType(myNS + "." + actualType);
        else
          t = root.GetType();
        if (t == null)
          System.Diagnostics.Trace.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Serializing: Type is null {0}.{1}", myNS, actualType));
      } else {
        // Assemblies are cached by their own id; the name string follows only the first time an id
        // appears.
        long assemblyId = br.ReadInt64();
        Assembly a = (Assembly)m_objs.GetObject(assemblyId);
        if (a == null) {
          string AL = br.ReadString();
          // An empty name or the saved application name maps to the running assembly.
          if (AL.Length == 0 || AL == appName)
            a = myAssembly;
          else
            a = SerializationHelpers.LoadAssemblyByName(AL, (flags & PersFlags.PartialName) != 0);
          m_objs.SetObject(a, assemblyId);
        }

        string ns = br.ReadString();
        string typeName = br.ReadString();
        // For the running assembly, the saved application namespace is swapped for the current
        // one. Example: appNS "Old.App", myNS "New.App", "Old.App.Charts." becomes
        // "New.App.Charts.".
        if (a == myAssembly)
          ns = ns.Replace(appNS, myNS);
        else
          ns = SerializationHelpers.NormalizeTypeName(ns);

        if (sameVersion) {
          t = SerializationHelpers.FindType(t, root, a, typeName, ns);
        } else {
          // No separator is inserted between namespace and type name. When GetType fails, a linear
          // scan compares full names, or the root's type is used.
          string FN = ns + typeName;
          t = a.GetType(FN);
          if (t == null) {
            if (root == null) {
              Type[] types = a.GetTypes();
              for (int i = 0; i < types.Length; i++) {
                Type tt = types[i];
                if (tt.FullName == FN) {
                  t = tt;
                  break;
                }
              }
            } else {
              t = root.GetType();
            }
          }
        }
        if (t == null)
          System.Diagnostics.Trace.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Serializing: Type is null {0}{1}", ns, typeName));
      }

      // Unresolved types are not cached, so a later reference to the same id is read from the
      // stream again.
      if (t != null)
        m_objs.SetObject(t, objId);
      return t;
    }

    Type Serialize() {
      bool inList;
      long objId;
      return Serialize(null, null, out inList, out objId);
    }

    /// <summary>
    /// Fills a collection. A shared TypeCode comes first, then items, each preceded by a nonzero
    /// byte; a zero byte ends the list.
    /// </summary>
    void SetData(object obj, ObjFlags flags) {
      bool merge = ((this.flags & PersFlags.Merge) != 0);
      PropertyInfo pi = null;
      TypeCode tc = (TypeCode)br.ReadInt16();
      ObjFlags flags1 = flags & ObjFlags.RequestUI;

      // IListPersist is probed with a null item. If it reports no index array, the object is
      // treated as a plain collection (list set to null).
      IListPersist list = obj as IListPersist;
      if (list != null) {
        int[] enumIndexes;
        object enumItem;
        list.EnumeratedItemToIndex(null, out enumIndexes, out enumItem);
        if (!merge)
          list.Clear();
        if (enumIndexes == null)
          list = null;
      } else if (merge) {
        // When merging into a plain collection, the int indexer is used to fetch existing elements
        // by position.
        if (obj != null)
          pi = obj.GetType().GetProperty("Item", new Type[1] { typeof(int) });
      } else {
        SerializationHelpers.ClearCollection(obj);
      }

      for (int i = 0; br.ReadByte() != 0; i++) {
        object o = null;
        int[] intindexes = null;
        bool doRead = true;
        try {
          // Exceptions while reading or resolving an index are swallowed; o stays null and a new
          // element is created.
          if (list != null) {
            intindexes = (int[])Serialize(null, null, null, ObjFlags.Int);
            // A null index array skips the element without reading any value.
            if (intindexes == null)
              doRead = false;
            else if (merge)
              o = list.ItemFromIndex(intindexes);
          } else if (merge && pi != null) {
            o = pi.GetValue(obj, new object[1] { i });
          }
        }
        catch {
        }

        if (!doRead)
          continue;

        object oo = SetValue(o, null, tc, false, flags1);
        // In merge mode, an existing element is updated in place and is not added again.
        if (merge && o != null)
          continue;

        if (list == null)
          SerializationHelpers.AddToCollection(obj, oo);
        else
          list.SetItem(intindexes, oo);
      }
    }

    /// <summary>
    /// A boolean tells whether an element TypeCode (and, for Object, a type reference) follows;
    /// otherwise elements are object. Two Int32 counts follow, and the second sizes the array.
    /// </summary>
    Array SetArray(Array arr, ObjFlags flags) {
      Type t;
      TypeCode kkk;
      int n = 0;
      ObjFlags flags1 = flags & ObjFlags.RequestUI;

      if (br.ReadBoolean()) {
        kkk = (TypeCode)br.ReadInt16();
        if (kkk == TypeCode.Object) {
          t = Serialize();
          kkk = Type.GetTypeCode(t);
        } else {
          t = GetPrimitiveType(kkk);
        }
      } else {
        t = typeof(object);
        kkk = TypeCode.Object;
      }

      n = br.ReadInt32();
      n = br.ReadInt32();
      Array result = arr;
      // The passed array is reused only with KeepInstance and a matching length.
      if ((flags & ObjFlags.KeepInstance) == 0 || n != arr.Length)
        result = Array.CreateInstance(t, n);

      // Int32 and Double arrays are read as raw values; the Int32 and Double casts hold because
      // result was created from t or matched its length. Other element types carry their own
      // TypeCode per element.
      switch (kkk) {
      case TypeCode.Int32: {
          int[] ints = (int[])result;
          for (int i = 0; i < n; i++)
            ints[i] = br.ReadInt32();
        }
        break;
      case TypeCode.Double: {
          double[] doubles = (double[])result;
          for (int i = 0; i < n; i++)
            doubles[i] = br.ReadDouble();
        }
        break;
      default:
        for (int i = 0; i < n; i++) {
          object o = null;
          if ((this.flags & PersFlags.Merge) != 0 && arr != null && i < arr.Length)
            o = arr.GetValue(i);
          result.SetValue(SetValue(o, null, TypeCode.Empty, true, flags1), i);
        }
        break;
      }
      return result;
    }

    /// <summary>
    /// An Int16 selector: -2 is Empty, -1 means four ARGB bytes follow, and any other value is a
    /// KnownColor.
    /// </summary>
    Color SetColor() {
      short s;
      byte alpha;
      byte red;
      byte green;
      byte blue;

      s = br.ReadInt16();
      switch (s) {
      case -2: return Color.Empty;
      case -1: 
        alpha = br.ReadByte();
        red = br.ReadByte();
        green = br.ReadByte();
        blue = br.ReadByte();
        // Zero alpha returns Transparent whatever the RGB bytes are; for example 0,255,0,0 gives
        // Transparent.
        if (alpha == 0) {
          return Color.Transparent;
        }
        return Color.FromArgb((int)alpha, (int)red, (int)green, (int)blue);
      default:
        return Color.FromKnownColor((KnownColor)s);
      }
    }

    Point SetPoint() {
      int x, y;

      x = br.ReadInt32();
      y = br.ReadInt32();
      return new Point(x, y);
    }

    /// <summary>
    /// Reads a tagged value. Tag 5 returns the existing instance, 1 a color or point by sub-tag,
    /// and 4 an array; any other tag reads a type and builds an object.
    /// </summary>
    object SetValue(object o, string name, ObjFlags flags, long objId) {
      object original = o;
      // Unless Merge or KeepInstance applies, the existing object is dropped so a fresh one is
      // built; original remains as a fallback if creation returns null.
      if ((this.flags & PersFlags.Merge) == 0 && (flags & ObjFlags.KeepInstance) == 0)
        o = null;

      byte b = br.ReadByte();
      switch (b) {
      case 5:
        return o;
      case 1: {
          byte b1 = br.ReadByte();
          if (b1 == 1)
            return SetColor();
          if (b1 == 4)
            return SetPoint();
          return null;
        }
      case 4:
        return SetArray(o as Array, flags);
      }

      bool doInListHere;
      long typeId;
      Type t = Serialize(o, name, out doInListHere, out typeId);
      if (t == null && o == null)
        return null;

      object value;
      // The current instance is reused when its type matches, or always under KeepInstance.
      if (o != null && (t == o.GetType() || (flags & ObjFlags.KeepInstance) != 0)) {
        value = o;
      } else {
        EventHandler fET = null;
        if ((flags & ObjFlags.RequestUI) != 0)
          fET = createObjectHandler;
        value = SerializationHelpers.CreateSerializedObject(t, fET, myAssembly);
        if (value == null)
          value = original;
      }

      // Registering before the body is read lets nested references to this id resolve to the same
      // instance.
      if (objId != 0)
        m_objs.SetObject(value, objId);

      // Tag 2 means collection data comes first, followed by a second tag byte.
      if (b == 2) {
        SetData(value, flags);
        b = br.ReadByte();
      }

      switch (b) {
      // Tag 0 hands the object the reader so it reads its own members through the Serialize
      // overloads.
      case 0: {
          IPersistable ip = value as IPersistable;
          if (ip != null)
            ip.Serialize(false, this);
        }
        break;
      // Tag 2 after the data means extra items, each behind a nonzero byte; this path returns
      // without the deserialization callback.
      case 2:
        for (int i = 0; br.ReadByte() != 0; i += 2) {
          object ooo = Serialize(i.ToString(culture), null, null, 0);
          SerializationHelpers.AddToCollection(value, ooo);
        }
        return value;
      }

      System.Runtime.Serialization.IDeserializationCallback fIDC = value as System.Runtime.Serialization.IDeserializationCallback;
      if (fIDC != null) {
        fIDC.OnDeserialization(null);
      }
      return value;
    }

    /// <summary>
    /// Reads a value by TypeCode, first reading the code as an Int16 when setTypeCode is true.
    /// </summary>
    object SetValue(object o, string name, TypeCode tc, bool setTypeCode, ObjFlags flags) {
      if (setTypeCode)
        tc = (TypeCode)br.ReadInt16();

      switch (tc) {
      case TypeCode.Empty:
        return null;
      case TypeCode.Object: {
          byte b = br.ReadByte();
          switch (b) {
          // Sub-tag 0 is an enum: its type, then its underlying value with its own TypeCode.
          case 0: {
              Type t;
              bool b1;
              long l;

              t = Serialize(o, null, out b1, out l);
              return Enum.ToObject(t, SetValue(null, name, TypeCode.Empty, true, flags));
            }
          case 1: return SetValue(o, null, 0, 0L);
          case 3: return SetArray(null, 0);
          case 4: return SetPoint();
          // Any other sub-tag goes through the id-based object path, so shared references are
          // honored.
          default: return Serialize(name, o, null, flags);
          }
        }
      case TypeCode.DBNull:
        return null;
      case TypeCode.Boolean:
        return br.ReadBoolean();
      case TypeCode.Char:
        return br.ReadChar();
      case TypeCode.SByte:
        return br.ReadSByte();
      case TypeCode.Byte:
        return br.ReadByte();
      case TypeCode.Int16:
        return br.ReadInt16();
      case TypeCode.UInt16:
        return br.ReadUInt16();
      case TypeCode.Int32:
        return br.ReadInt32();
      case TypeCode.UInt32:
        return br.ReadUInt32();
      case TypeCode.Int64:
        return br.ReadInt64();
      case TypeCode.UInt64:
        return br.ReadUInt64();
      case TypeCode.Single:
        return br.ReadSingle();
      case TypeCode.Double:
        return br.ReadDouble();
      case TypeCode.Decimal:
        return br.ReadDecimal();
      case TypeCode.DateTime:
        double dt = br.ReadDouble();
        return ChartHelpers.a(dt);
      case TypeCode.String:
        return br.ReadString();
      }
      // Codes without a case read nothing and return null.
      return null;
    }

  }
}
