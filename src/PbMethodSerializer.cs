/*
 * Converts eight fixed message types to and from the protobuf wire format by hand, as a
 * protobuf-net type model. A caller's type is mapped to a key by its position in knownTypes, and
 * Serialize or Deserialize then switches on that key to the matching static Write or Read
 * overload. Each Write emits fields in ascending field-number order and puts nested messages
 * inside length-prefixed sub-items. Each Read loops over field headers until the current message
 * ends and creates its target object only when it needs one. The three list wrappers and
 * TeamInforProto call the element-level Read and Write methods for their repeated nested fields.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
/// <summary>
/// Has no instance fields; the only state is the static type table.
/// </summary>
public sealed class PbMethodSerializer : global::ProtoBuf.Meta.TypeModel
{
    public PbMethodSerializer() { }
    /// <summary>
    /// A type's index here is its key, and the case numbers in Serialize and Deserialize must match
    /// it. For example, PlayerModelProto sits at index 6 and is handled by case 6 in both switches.
    /// A new type has to be appended here and given a case with the same number in both switches.
    /// </summary>
    private static readonly global::System.Type[] knownTypes = new global::System.Type[] { typeof(global::com.proto.ActionProto), typeof(global::com.proto.CommonInt), typeof(global::com.proto.CommonString), typeof(global::com.proto.CommonVector), typeof(global::com.proto.ListActionProto), typeof(global::com.proto.ListCommonVector), typeof(global::com.proto.PlayerModelProto), typeof(global::com.proto.TeamInforProto) };
    /// <summary>
    /// Writes service and data as fields 1 and 2 and skips each one that holds its default, so an
    /// ActionProto with service 0 and data null produces no bytes of its own.
    /// </summary>
    private static void Write(global::com.proto.ActionProto obj, global::ProtoBuf.ProtoWriter writer)
    {
        // Only the exact type is accepted; a derived instance is rejected because its extra
        // members have no field mapping here.
        if (obj.GetType() != typeof(global::com.proto.ActionProto)) ThrowUnexpectedSubtype(typeof(global::com.proto.ActionProto), obj.GetType());
        // The field 1 header is (1 << 3) | 0 = 8, followed by the varint of service; zero is left
        // out because an absent field reads back as zero anyway.
        if (obj.service != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.service, writer); }
        // Only null is skipped, so an empty array is still written as header 18 ((2 << 3) | 2)
        // followed by length 0.
        if (obj.data != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteBytes(obj.data, writer); }
        // Writes out any unknown fields that an earlier Read stored in the object's extension
        // data, so fields this class does not map survive a round trip.
        if (obj is global::ProtoBuf.IExtensible extensible) global::ProtoBuf.ProtoWriter.AppendExtensionData(extensible, writer);
    }
    /// <summary>
    /// Reads fields until ReadFieldHeader returns zero, which marks the end of the current message
    /// or sub-item. obj may be an existing instance to merge into, or null to make the method
    /// create one.
    /// </summary>
    private static global::com.proto.ActionProto Read(global::com.proto.ActionProto obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (num != 1)
            {
                if (num != 2)
                {
                    // Field numbers other than 1 and 2 are passed to the object's extension store
                    // when the type implements IExtensible.
                    if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    if (obj is global::ProtoBuf.IExtensible extensible) reader.AppendExtensionData(extensible);
                }
                else
                {
                    if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    byte[] tmp;
                    // data is replaced only when AppendBytes returns a non-null array.
                    if ((tmp = global::ProtoBuf.ProtoReader.AppendBytes(obj.data, reader)) != null) { obj.data = tmp; }
                }
            }
            else
            {
                // The object is created lazily on the first field and registered with the reader
                // through NoteObject before any value is stored on it.
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                obj.service = reader.ReadInt32();
            }
        }
        // A message with no fields still yields a fresh instance, so this method never returns
        // null.
        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    private static void Write(global::com.proto.CommonInt obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::com.proto.CommonInt)) ThrowUnexpectedSubtype(typeof(global::com.proto.CommonInt), obj.GetType());
        // The float is always written, even when it is 0. It goes out as header 13 ((1 << 3) | 5)
        // followed by four bytes, so every CommonInt costs exactly five bytes plus any extension
        // data.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer); global::ProtoBuf.ProtoWriter.WriteSingle(obj.value, writer);
        if (obj is global::ProtoBuf.IExtensible extensible) global::ProtoBuf.ProtoWriter.AppendExtensionData(extensible, writer);
    }
    private static global::com.proto.CommonInt Read(global::com.proto.CommonInt obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (num != 1)
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                if (obj is global::ProtoBuf.IExtensible extensible) reader.AppendExtensionData(extensible);
            }
            else
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                // If field 1 appears more than once, each occurrence overwrites the last, so the
                // final value in the stream wins.
                obj.value = reader.ReadSingle();
            }
        }
        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    private static void Write(global::com.proto.CommonString obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::com.proto.CommonString)) ThrowUnexpectedSubtype(typeof(global::com.proto.CommonString), obj.GetType());
        // Only null is skipped here: an empty string is still written as header 10 with length 0.
        // playerName and teamName below skip empty strings as well.
        if (obj.value != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(obj.value, writer); }
        if (obj is global::ProtoBuf.IExtensible extensible) global::ProtoBuf.ProtoWriter.AppendExtensionData(extensible, writer);
    }
    private static global::com.proto.CommonString Read(global::com.proto.CommonString obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (num != 1)
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                if (obj is global::ProtoBuf.IExtensible extensible) reader.AppendExtensionData(extensible);
            }
            else
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                string tmp;
                // The value is assigned only when ReadString returns non-null; if field 1 repeats,
                // the last string wins.
                if ((tmp = reader.ReadString()) != null) { obj.value = tmp; }
            }
        }
        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    private static void Write(global::com.proto.CommonVector obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::com.proto.CommonVector)) ThrowUnexpectedSubtype(typeof(global::com.proto.CommonVector), obj.GetType());
        var numbers = obj.lstNumber;
        // Both lists are written unpacked, with one header per element. Three floats therefore
        // cost 3 × 5 = 15 bytes: a one-byte header plus four data bytes each.
        if (numbers is not null) for(int i = 0; i < numbers.Count; i++) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer); global::ProtoBuf.ProtoWriter.WriteSingle(numbers[i], writer); }
        var strings = obj.lstString;
        // Each string gets its own field 2 header (18) followed by its length-prefixed text, and
        // list order is kept.
        if (strings is not null) for(int i = 0; i < strings.Count; i++) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(strings[i], writer); }
        if (obj is global::ProtoBuf.IExtensible extensible) global::ProtoBuf.ProtoWriter.AppendExtensionData(extensible, writer);
    }
    /// <summary>
    /// Field 1 accepts both encodings a sender may use for repeated floats, and a run of
    /// consecutive entries with the same field number is consumed in one pass.
    /// </summary>
    private static global::com.proto.CommonVector Read(global::com.proto.CommonVector obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (num != 1)
            {
                if (num != 2)
                {
                    if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    if (obj is global::ProtoBuf.IExtensible extensible) reader.AppendExtensionData(extensible);
                }
                else
                {
                    if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    global::System.Collections.Generic.List<string> strings = obj.lstString ?? new();
                    int field = reader.FieldNumber;
                    // TryReadFieldHeader advances only when the next header has the same field
                    // number, so a run of field 2 strings is read by this one do/while. A header
                    // with a different number ends the run and is left for the outer loop.
                    do { strings.Add(reader.ReadString()); } while (reader.TryReadFieldHeader(field));
                }
            }
            else
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                // Wire type String means a packed block: one length prefix followed by raw
                // four-byte floats, read until HasSubValue reports the block is used up. Any other
                // wire type is read as one float per header, which is how Write emits them.
                global::System.Collections.Generic.List<float> numbers = obj.lstNumber ?? new();if (reader.WireType != global::ProtoBuf.WireType.String) { int field = reader.FieldNumber; do { numbers.Add(reader.ReadSingle()); } while (reader.TryReadFieldHeader(field)); }
                else { var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); while (global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Fixed32, reader)) { numbers.Add(reader.ReadSingle()); } global::ProtoBuf.ProtoReader.EndSubItem(token, reader); }
            }
        }
        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    /// <summary>
    /// Writes each ActionProto as a length-delimited field 1 entry. The nested Write sits between
    /// StartSubItem and EndSubItem so the entry carries its own length.
    /// </summary>
    private static void Write(global::com.proto.ListActionProto obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::com.proto.ListActionProto)) ThrowUnexpectedSubtype(typeof(global::com.proto.ListActionProto), obj.GetType());
        var actions = obj.aAction;
        // The token from StartSubItem must reach EndSubItem after the nested Write. An ActionProto
        // with no set fields still appears as header 10 with length 0.
        if (actions is not null) for(int i = 0; i < actions.Count; i++) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); var tmpToken = global::ProtoBuf.ProtoWriter.StartSubItem(actions[i], writer); Write(actions[i], writer); global::ProtoBuf.ProtoWriter.EndSubItem(tmpToken, writer); }
        if (obj is global::ProtoBuf.IExtensible extensible) global::ProtoBuf.ProtoWriter.AppendExtensionData(extensible, writer);
    }
    private static global::com.proto.ListActionProto Read(global::com.proto.ListActionProto obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (num != 1)
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                if (obj is global::ProtoBuf.IExtensible extensible) reader.AppendExtensionData(extensible);
            }
            else
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                global::System.Collections.Generic.List<global::com.proto.ActionProto> actions = obj.aAction ?? new();
                int field = reader.FieldNumber;
                do
                {
                    // Each element is read inside its own sub-item scope, so the nested Read stops
                    // at the element's end and not at the end of the list message.
                    var tmpToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Passing null makes the nested Read create a new element each time instead of
                    // merging into an earlier one.
                    var item = Read((global::com.proto.ActionProto)null, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(tmpToken, reader);
                    actions.Add(item);
                } while (reader.TryReadFieldHeader(field));
            }
        }
        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    private static void Write(global::com.proto.ListCommonVector obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::com.proto.ListCommonVector)) ThrowUnexpectedSubtype(typeof(global::com.proto.ListCommonVector), obj.GetType());
        var vectors = obj.aVector;
        // Uses the same nesting as aAction, with CommonVector elements. Each vector's own fields 1
        // and 2 stay inside its length prefix, so they cannot clash with this message's field 1.
        if (vectors is not null) for(int i = 0; i < vectors.Count; i++) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); var tmpToken = global::ProtoBuf.ProtoWriter.StartSubItem(vectors[i], writer); Write(vectors[i], writer); global::ProtoBuf.ProtoWriter.EndSubItem(tmpToken, writer); }
        if (obj is global::ProtoBuf.IExtensible extensible) global::ProtoBuf.ProtoWriter.AppendExtensionData(extensible, writer);
    }
    private static global::com.proto.ListCommonVector Read(global::com.proto.ListCommonVector obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (num != 1)
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                if (obj is global::ProtoBuf.IExtensible extensible) reader.AppendExtensionData(extensible);
            }
            else
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                global::System.Collections.Generic.List<global::com.proto.CommonVector> vectors = obj.aVector ?? new();
                int field = reader.FieldNumber;
                do
                {
                    var tmpToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Each CommonVector is decoded into a new instance, and a packed or unpacked
                    // float list inside it is handled by that vector's own Read.
                    var item = Read((global::com.proto.CommonVector)null, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(tmpToken, reader);
                    vectors.Add(item);
                } while (reader.TryReadFieldHeader(field));
            }
        }
        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    /// <summary>
    /// The six int fields and the one string field map to field numbers 1 to 8 in the order
    /// written, and each is skipped at its default. A PlayerModelProto with only level = 5
    /// therefore encodes as two bytes: header 32 ((4 &lt;&lt; 3) | 0) and varint 5.
    /// </summary>
    private static void Write(global::com.proto.PlayerModelProto obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::com.proto.PlayerModelProto)) ThrowUnexpectedSubtype(typeof(global::com.proto.PlayerModelProto), obj.GetType());
        if (obj.id != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.id, writer); }
        if (obj.skin != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.skin, writer); }
        if (obj.head != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.head, writer); }
        if (obj.level != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.level, writer); }
        // Under the protobuf standard, a negative int32 such as a status of -1 is written as a
        // ten-byte varint, and the same holds for every int field here.
        if (obj.status != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.status, writer); }
        if (obj.indexStadium != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.indexStadium, writer); }
        // Both null and empty names are omitted, so either one reads back as whatever value the
        // constructor sets.
        if (obj.playerName != null && obj.playerName != "") { global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(obj.playerName, writer); }
        if (obj.onStadium != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.onStadium, writer); }
        if (obj is global::ProtoBuf.IExtensible extensible) global::ProtoBuf.ProtoWriter.AppendExtensionData(extensible, writer);
    }
    /// <summary>
    /// The nested ifs dispatch on the field number. Only 1 to 8 are known; any other number takes
    /// the extension path.
    /// </summary>
    private static global::com.proto.PlayerModelProto Read(global::com.proto.PlayerModelProto obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (num != 1)
            {
                if (num != 2)
                {
                    if (num != 3)
                    {
                        if (num != 4)
                        {
                            if (num != 5)
                            {
                                if (num != 6)
                                {
                                    if (num != 7)
                                    {
                                        if (num != 8)
                                        {
                                            if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                                            if (obj is global::ProtoBuf.IExtensible extensible) reader.AppendExtensionData(extensible);
                                        }
                                        else
                                        {
                                            if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                                            obj.onStadium = reader.ReadInt32();
                                        }
                                    }
                                    else
                                    {
                                        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                                        string tmp;
                                        // As with every scalar field here, the last occurrence of
                                        // field 7 wins.
                                        if ((tmp = reader.ReadString()) != null) { obj.playerName = tmp; }
                                    }
                                }
                                else
                                {
                                    if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                                    obj.indexStadium = reader.ReadInt32();
                                }
                            }
                            else
                            {
                                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                                obj.status = reader.ReadInt32();
                            }
                        }
                        else
                        {
                            if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                            obj.level = reader.ReadInt32();
                        }
                    }
                    else
                    {
                        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                        obj.head = reader.ReadInt32();
                    }
                }
                else
                {
                    if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    obj.skin = reader.ReadInt32();
                }
            }
            else
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                obj.id = reader.ReadInt32();
            }
        }
        // This fallback means an empty sub-item in a TeamInforProto player list still yields a
        // default player, not null.
        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    private static void Write(global::com.proto.TeamInforProto obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::com.proto.TeamInforProto)) ThrowUnexpectedSubtype(typeof(global::com.proto.TeamInforProto), obj.GetType());
        var players = obj.aPlayer;
        // Players are written first as nested field 1 entries, followed by teamName, strength and
        // formation as fields 2 to 4. Read does not depend on this order because it dispatches on
        // each header.
        if (players is not null) for(int i = 0; i < players.Count; i++) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); var tmpToken = global::ProtoBuf.ProtoWriter.StartSubItem(players[i], writer); Write(players[i], writer); global::ProtoBuf.ProtoWriter.EndSubItem(tmpToken, writer); }
        // Like playerName, both null and empty names are left out.
        if (obj.teamName != null && obj.teamName != "") { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(obj.teamName, writer); }
        if (obj.strength != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.strength, writer); }
        if (obj.formation != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(obj.formation, writer); }
        if (obj is global::ProtoBuf.IExtensible extensible) global::ProtoBuf.ProtoWriter.AppendExtensionData(extensible, writer);
    }
    private static global::com.proto.TeamInforProto Read(global::com.proto.TeamInforProto obj, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (num != 1)
            {
                if (num != 2)
                {
                    if (num != 3)
                    {
                        if (num != 4)
                        {
                            if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                            if (obj is global::ProtoBuf.IExtensible extensible) reader.AppendExtensionData(extensible);
                        }
                        else
                        {
                            if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                            obj.formation = reader.ReadInt32();
                        }
                    }
                    else
                    {
                        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                        obj.strength = reader.ReadInt32();
                    }
                }
                else
                {
                    if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    string tmp;
                    if ((tmp = reader.ReadString()) != null) { obj.teamName = tmp; }
                }
            }
            else
            {
                if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                global::System.Collections.Generic.List<global::com.proto.PlayerModelProto> players = obj.aPlayer ?? new();
                int field = reader.FieldNumber;
                do
                {
                    var tmpToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Each player is decoded by the PlayerModelProto reader with a null target, so
                    // every entry becomes a new instance.
                    var item = Read((global::com.proto.PlayerModelProto)null, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(tmpToken, reader);
                    players.Add(item);
                } while (reader.TryReadFieldHeader(field));
            }
        }
        // A team message with no fields still returns a default instance.
        if (obj is null) { obj = new(); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    /// <summary>
    /// IList.IndexOf matches by exact Type and returns -1 for a type missing from knownTypes,
    /// including a subclass of a listed type; neither switch has a case for -1.
    /// </summary>
    protected override int GetKeyImpl(global::System.Type type) => ((global::System.Collections.IList)knownTypes).IndexOf(type);
    /// <summary>
    /// key is the index returned by GetKeyImpl, and value must be of the type at that index, or the
    /// cast throws InvalidCastException.
    /// </summary>
    protected override void Serialize(int key, object value, global::ProtoBuf.ProtoWriter writer)
    {
        switch (key)
        {
            // An unmatched key writes nothing.
            default:
                return;
            case 0: Write((global::com.proto.ActionProto)value, writer); break;
            case 1: Write((global::com.proto.CommonInt)value, writer); break;
            case 2: Write((global::com.proto.CommonString)value, writer); break;
            case 3: Write((global::com.proto.CommonVector)value, writer); break;
            case 4: Write((global::com.proto.ListActionProto)value, writer); break;
            case 5: Write((global::com.proto.ListCommonVector)value, writer); break;
            case 6: Write((global::com.proto.PlayerModelProto)value, writer); break;
            case 7: Write((global::com.proto.TeamInforProto)value, writer); break;
        }
    }
    /// <summary>
    /// A non-null value is merged into by the matching Read; a null value makes that Read create a
    /// new object.
    /// </summary>
    protected override object Deserialize(int key, object value, global::ProtoBuf.ProtoReader reader)
    {
        switch (key)
        {
            // An unmatched key returns null without reading anything.
            default:
                return null;
            case 0: return Read((global::com.proto.ActionProto)value, reader);
            case 1: return Read((global::com.proto.CommonInt)value, reader);
            case 2: return Read((global::com.proto.CommonString)value, reader);
            case 3: return Read((global::com.proto.CommonVector)value, reader);
            case 4: return Read((global::com.proto.ListActionProto)value, reader);
            case 5: return Read((global::com.proto.ListCommonVector)value, reader);
            case 6: return Read((global::com.proto.PlayerModelProto)value, reader);
            case 7: return Read((global::com.proto.TeamInforProto)value, reader);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
