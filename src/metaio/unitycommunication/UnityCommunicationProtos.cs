/*
 * Defines Vector2d, a protocol-buffers lite message with two required float fields x and y, and
 * its Builder. Every change goes through a Builder, which shares its starting message and copies
 * it into a fresh one on the first write. Parsing creates a builder, merges wire data in, and
 * builds the result. WriteTo, SerializedSize, Equals and GetHashCode look only at fields whose
 * has-flag is set.
 */
using System;
using System.IO;
using pb = global::Google.ProtocolBuffers;

namespace metaio.unitycommunication {
  /// <summary>
  /// Holds file-level state: Descriptor stays null, and RegisterAllExtensions adds nothing to the
  /// registry it is given.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class UnityCommunicationProtos {
    internal static readonly object Descriptor;
    static UnityCommunicationProtos() {
      Descriptor = null;
    }
    
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
  }
  
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class Vector2d : pb::GeneratedMessageLite<Vector2d, Vector2d.Builder> {
    private Vector2d() { }
    /// <summary>
    /// The shared empty message with both fields unset; new builders and Clear point at it instead
    /// of allocating.
    /// </summary>
    private static readonly Vector2d defaultInstance = new Vector2d().MakeReadOnly();
    /// <summary>
    /// Names are in ordinal order, as the binary search in MergeFrom needs, and parallel to the
    /// tags; each tag is field number shifted left three bits plus wire type 5 (32-bit), so 13 and
    /// 21.
    /// </summary>
    private static readonly string[] _vector2DFieldNames = new string[] { "x", "y" };
    private static readonly uint[] _vector2DFieldTags = new uint[] { 13, 21 };
    
    /// <summary>
    /// Reading Descriptor makes UnityCommunicationProtos's static constructor run before Vector2d
    /// is first used; the comparison's result is discarded.
    /// </summary>
    static Vector2d() {
      object.ReferenceEquals(global::metaio.unitycommunication.UnityCommunicationProtos.Descriptor, null);
    }
    
    public static Vector2d DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override Vector2d DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override Vector2d ThisMessage {
      get { return this; }
    }
    
    public const int XFieldNumber = 1;
    private bool hasX;
    private float x_;
    public bool HasX {
      get { return hasX; }
    }
    public float X {
      get { return x_; }
    }
    
    public const int YFieldNumber = 2;
    private bool hasY;
    private float y_;
    public bool HasY {
      get { return hasY; }
    }
    public float Y {
      get { return y_; }
    }
    
    public override bool IsInitialized {
      get {
        if (!hasX) return false;
        if (!hasY) return false;
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _vector2DFieldNames;
      if (hasX) {
        output.WriteFloat(1, field_names[0], X);
      }
      if (hasY) {
        output.WriteFloat(2, field_names[1], Y);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; after the first call the cached value is returned.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        // Each set float takes one tag byte plus four value bytes, so both set is 10 bytes and an
        // empty message is 0.
        if (hasX) {
          size += pb::CodedOutputStream.ComputeFloatSize(1, X);
        }
        if (hasY) {
          size += pb::CodedOutputStream.ComputeFloatSize(2, Y);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in each set field, so X = Y = 1 cancel and hash the
    /// same as an empty message.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasX) hash ^= X.GetHashCode();
      if (hasY) hash ^= Y.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Equal when the same fields are set and they hold equal floats; float.Equals treats NaN as
    /// equal to NaN.
    /// </summary>
    public override bool Equals(object obj) {
      Vector2d other = obj as Vector2d;
      if (other == null) return false;
      if (hasX != other.hasX || (hasX && !X.Equals(other.X))) return false;
      if (hasY != other.hasY || (hasY && !Y.Equals(other.Y))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("x", hasX, x_, writer);
      PrintField("y", hasY, y_, writer);
    }

    /// <summary>
    /// Each ParseFrom overload starts a fresh builder, merges the input and returns BuildParsed's
    /// result; a registry is only passed along.
    /// </summary>
    public static Vector2d ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Vector2d ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Vector2d ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Vector2d ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Vector2d ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Vector2d ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Vector2d ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static Vector2d ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Vector2d ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Vector2d ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    private Vector2d MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Vector2d prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<Vector2d, Builder> {
      /// <summary>
      /// True while result may be shared (the default instance, a prototype or a built message), so
      /// it must be copied before any change.
      /// </summary>
      private bool resultIsReadOnly;
      private Vector2d result;
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(Vector2d cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      /// <summary>
      /// On the first mutation, the shared result is replaced with a new message and the old values
      /// are merged in. The flag is cleared first because MergeFrom calls PrepareBuilder again,
      /// which would otherwise loop.
      /// </summary>
      private Vector2d PrepareBuilder() {
        if (resultIsReadOnly) {
          Vector2d original = result;
          result = new Vector2d();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override Vector2d MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result can stay shared by the clone; one still being edited is copied so the two
      /// builders stay independent.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override Vector2d DefaultInstanceForType {
        get { return global::metaio.unitycommunication.Vector2d.DefaultInstance; }
      }
      
      /// <summary>
      /// Builds without checking required fields; setting the flag makes the next change copy
      /// first, so the returned message keeps its values.
      /// </summary>
      public override Vector2d BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Vector2d) {
          return MergeFrom((Vector2d) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(Vector2d other) {
        // Reference check: merging the shared empty message changes nothing, so no copy is made.
        if (other == global::metaio.unitycommunication.Vector2d.DefaultInstance) return this;
        PrepareBuilder();
        // Only set fields are copied, so merging {x=2} into {x=1, y=3} gives {x=2, y=3}.
        if (other.HasX) {
          X = other.X;
        }
        if (other.HasY) {
          Y = other.Y;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        // Reads until the stream ends or an end-group tag. A tag of 0 with a field name is mapped
        // to its tag by name; an unknown name goes to ParseUnknownField.
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_vector2DFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _vector2DFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message inside an enclosing group, leaving the rest of
              // the stream to the caller; other unknown tags go to ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 13: {
              // ReadFloat's result becomes the has-flag, so the field counts as set only when the
              // read reports success.
              result.hasX = input.ReadFloat(ref result.x_);
              break;
            }
            case 21: {
              result.hasY = input.ReadFloat(ref result.y_);
              break;
            }
          }
        }
        
        
        return this;
      }
      
      
      public bool HasX {
        get { return result.hasX; }
      }
      public float X {
        get { return result.X; }
        set { SetX(value); }
      }
      public Builder SetX(float value) {
        PrepareBuilder();
        result.hasX = true;
        result.x_ = value;
        return this;
      }
      public Builder ClearX() {
        PrepareBuilder();
        result.hasX = false;
        result.x_ = 0F;
        return this;
      }
      
      public bool HasY {
        get { return result.hasY; }
      }
      public float Y {
        get { return result.Y; }
        set { SetY(value); }
      }
      public Builder SetY(float value) {
        PrepareBuilder();
        result.hasY = true;
        result.y_ = value;
        return this;
      }
      public Builder ClearY() {
        PrepareBuilder();
        result.hasY = false;
        result.y_ = 0F;
        return this;
      }
    }
  }
  
  #endregion
  
}
