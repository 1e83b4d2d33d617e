/*
 * Reads and writes a tree of Data objects with protobuf-net's ProtoReader and ProtoWriter: a Root
 * holds an optional GameData and Themes, each Theme holds Levels and Episodes, and a Level can
 * hold ImpressionInfo items. As a TypeModel, DataBuilder maps a type to its index in knownTypes
 * through GetKeyImpl, and the keyed Serialize and Deserialize overrides use that index to pick one
 * static Write and Read per type. Container writers wrap each child in a length-delimited
 * sub-item, and container readers open that sub-item before calling the child's Read. Null
 * references and default scalars are left out, and readers append repeated values to arrays the
 * target already holds.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
/// <summary>
/// Has no instance fields; all encoding lives in static Write and Read overloads. An instance
/// exists only so protobuf-net can call GetKeyImpl, Serialize and Deserialize at the end of the
/// class. Each Write checks the exact runtime type before emitting anything, and each Read takes
/// either an existing object to update or null, in which case it creates one.
/// </summary>
public sealed class DataBuilder : TypeModel {
  /// <summary>
  /// Needs no setup because the type table and every method that uses it are static.
  /// </summary>
  public DataBuilder() {
  }
  /// <summary>
  /// A type's position here is its key: Episode 0, GameData 1, ImpressionInfo 2, Level 3, Root 4,
  /// Theme 5. Serialize and Deserialize switch on the same numbers and cast to the matching type.
  /// Reordering or inserting an entry without renumbering both switches sends a value to the wrong
  /// overload, and the cast there throws InvalidCastException.
  /// </summary>
  private static readonly System.Type[] knownTypes = new System.Type[] {typeof(global::Data.Episode), typeof(global::Data.GameData), typeof(global::Data.ImpressionInfo), typeof(global::Data.Level), typeof(global::Data.Root), typeof(global::Data.Theme)};
  /// <summary>
  /// Writes only the body of an Episode, up to five fields in ascending field-number order. The
  /// caller has already written the enclosing tag and opened the sub-item, and will close it
  /// afterwards. Strings are emitted when non-null and ints when non-zero, so an Episode with null
  /// strings and zero ints produces no bytes at all, only an empty sub-item.
  /// </summary>
  private static void Write(Data.Episode obj, ProtoWriter dest) {
    // Only the exact Episode type passes; a subclass instance throws here. The stream carries no
    // type marker and Read always rebuilds a plain Episode, so data from a subclass could not come
    // back on reading.
    if (obj.GetType() != typeof(Data.Episode)) { TypeModel.ThrowUnexpectedSubtype(typeof(Data.Episode), obj.GetType()); }
    string key = obj.key;
    // A null key emits nothing, and Read then leaves key at whatever a new Episode holds. A
    // non-null key goes out as field 1 with wire type String, whose tag is 1×8+2 = 10, followed by
    // the UTF-8 byte length and the bytes.
    if (key != null) {
      ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
      ProtoWriter.WriteString(key, dest);
    }
    {
      int val = obj.Index;
      // Zero counts as absent: Index 0 writes nothing, while Index 3 writes tag 2×8+0 = 16 and
      // then the varint 3, two bytes in all. A reader cannot tell an omitted 0 from a field that
      // was never set, so after reading, Index holds the Episode constructor's value whenever the
      // writer had 0.
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // Field 3 holds a string, so it is length-delimited and left out only when null, not when
    // zero; case 3 of Read(Episode) reads it back with ReadString.
    string count = obj.count;
    if (count != null) {
      ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
      ProtoWriter.WriteString(count, dest);
    }
    {
      int val = obj.requireStarCount;
      // requireStarCount is field 4, a plain varint. A negative value takes ten bytes, because the
      // standard protobuf int32 encoding sign-extends negatives to 64 bits before writing them as
      // a varint.
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.rewardCoin;
      // rewardCoin is field 5, the highest Episode number; Read(Episode) treats every number above
      // 5 as unknown and skips it.
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
  }
  /// <summary>
  /// Fills an Episode from the current message. obj is an existing instance to update, or null to
  /// create one when the first field arrives. The loop stops when ReadFieldHeader returns 0, which
  /// happens at the end of the enclosing sub-item or of the input, so callers must open the
  /// sub-item before calling and close it afterwards.
  /// </summary>
  private static Data.Episode Read(Data.Episode obj, ProtoReader source) {
    int fieldNumber;
    // Each pass reads one tag and keeps its field number; field numbers are always positive, so 0
    // can only mean there is nothing more in this message.
    while ((fieldNumber = source.ReadFieldHeader()) > 0) {
      switch (fieldNumber) {
        case 1:
          // The Episode is built on first use and registered with the reader through NoteObject;
          // once obj is set, the same test in the other cases does nothing.
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Episode(), source); }
          {
            string val = source.ReadString();
            // Only a non-null result replaces key, so when an existing Episode is passed in, its
            // key survives unless field 1 supplies a value.
            if (val != null) { obj.key = val; }
          }
          break;
        case 2:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Episode(), source); }
          {
            int val = source.ReadInt32();
            // Repeated field-2 entries overwrite one another, so if two Episode bodies are read
            // into the same object the later Index wins, while an absent field 2 leaves the value
            // obj already had.
            obj.Index = val;
          }
          break;
        case 3:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Episode(), source); }
          {
            string val = source.ReadString();
            // Same rule as the key: a non-null string replaces count, and an absent field 3 leaves
            // it as it was.
            if (val != null) { obj.count = val; }
          }
          break;
        case 4:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Episode(), source); }
          {
            int val = source.ReadInt32();
            // The value is stored as read, negatives included; nothing here checks a range.
            obj.requireStarCount = val;
          }
          break;
        case 5:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Episode(), source); }
          {
            int val = source.ReadInt32();
            obj.rewardCoin = val;
          }
          break;
        default:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Episode(), source); }
          // Any other field number, for instance 6 or above, is skipped according to its wire
          // type, so extra fields in the input do not stop the read. The object is still created
          // first, so a message that holds only unknown fields yields an Episode.
          source.SkipField();
          break;
      }
    }
    // A message with no fields never enters the loop, and this line still produces a new Episode.
    // Read(Episode) therefore never returns null, and Read(Theme) never stores a null element in
    // episodes from it.
    if (obj == null) { ProtoReader.NoteObject(obj = new Data.Episode(), source); }
    return obj;
  }
  /// <summary>
  /// GameData carries only a key as field 1; with a null key, the sub-item that Write(Root) opens
  /// around this call ends up empty, just its tag and a zero length.
  /// </summary>
  private static void Write(Data.GameData obj, ProtoWriter dest) {
    if (obj.GetType() != typeof(Data.GameData)) { TypeModel.ThrowUnexpectedSubtype(typeof(Data.GameData), obj.GetType()); }
    string key = obj.key;
    if (key != null) {
      ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
      ProtoWriter.WriteString(key, dest);
    }
  }
  /// <summary>
  /// Read(Root) calls this with the Root's current gameData, so a non-null argument is updated in
  /// place rather than replaced.
  /// </summary>
  private static Data.GameData Read(Data.GameData obj, ProtoReader source) {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0) {
      switch (fieldNumber) {
        case 1:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.GameData(), source); }
          {
            string val = source.ReadString();
            // Only a non-null string overwrites key; if several field-1 entries appear, the last
            // one is kept.
            if (val != null) { obj.key = val; }
          }
          break;
        default:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.GameData(), source); }
          // Every field number except 1 is skipped here, so a GameData body holding other fields
          // still reads without error.
          source.SkipField();
          break;
      }
    }
    // An empty sub-item still yields a new GameData. Read(Root) stores whatever comes back, so
    // once field 1 has been seen the resulting Root always has a non-null gameData.
    if (obj == null) { ProtoReader.NoteObject(obj = new Data.GameData(), source); }
    return obj;
  }
  /// <summary>
  /// Writes the body of an ImpressionInfo: one bool and four ints, each left out when false or
  /// zero. These items appear only nested under field 95 of a Level, where Write(Level) has already
  /// opened the sub-item this body goes into.
  /// </summary>
  private static void Write(Data.ImpressionInfo obj, ProtoWriter dest) {
    if (obj.GetType() != typeof(Data.ImpressionInfo)) { TypeModel.ThrowUnexpectedSubtype(typeof(Data.ImpressionInfo), obj.GetType()); }
    {
      bool val = obj.enable;
      // false is the default and is omitted; true goes out as varint 1 under tag 1×8+0 = 8, two
      // bytes in all.
      if (val) {
        ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.interval;
      // interval, minCount, maxCount and spawnCount follow the same rule: a zero leaves no trace.
      // Read(Level) always builds each element fresh, so after reading these fields hold whatever
      // a new ImpressionInfo starts with.
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.minCount;
      // Nothing here compares minCount with maxCount; any pair of ints is stored as given, each
      // under its own field number, 3 and 4.
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.maxCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.spawnCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
  }
  /// <summary>
  /// Read(Level) case 95 always calls this with null, so each blockerInfos element is a fresh
  /// object built only from its own sub-item. Field numbers other than 1 to 5 are skipped by the
  /// default case.
  /// </summary>
  private static Data.ImpressionInfo Read(Data.ImpressionInfo obj, ProtoReader source) {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0) {
      switch (fieldNumber) {
        case 1:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.ImpressionInfo(), source); }
          {
            bool val = source.ReadBoolean();
            // If field 1 appears more than once within one item, the last value wins.
            obj.enable = val;
          }
          break;
        case 2:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.ImpressionInfo(), source); }
          {
            int val = source.ReadInt32();
            obj.interval = val;
          }
          break;
        case 3:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.ImpressionInfo(), source); }
          {
            int val = source.ReadInt32();
            obj.minCount = val;
          }
          break;
        case 4:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.ImpressionInfo(), source); }
          {
            int val = source.ReadInt32();
            obj.maxCount = val;
          }
          break;
        case 5:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.ImpressionInfo(), source); }
          {
            int val = source.ReadInt32();
            // spawnCount is the last field, 5; its zero value is never written, so this case runs
            // only for non-zero input.
            obj.spawnCount = val;
          }
          break;
        default:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.ImpressionInfo(), source); }
          source.SkipField();
          break;
      }
    }
    // An ImpressionInfo with every field at its default is written as an empty sub-item, and this
    // line turns it back into a new instance. The element count of blockerInfos therefore survives
    // the round trip even for all-default items.
    if (obj == null) { ProtoReader.NoteObject(obj = new Data.ImpressionInfo(), source); }
    return obj;
  }
  /// <summary>
  /// Writes the body of a Level as individually tagged fields from 1 up to 228, in ascending order.
  /// Every array is written unpacked, one tag per element, and the reader accepts both that layout
  /// and a packed block. Scalar ints and bools and the single float are left out at their default,
  /// null arrays and null strings are left out, and the nested ImpressionInfo items go inside their
  /// own sub-items.
  /// </summary>
  private static void Write(Data.Level obj, ProtoWriter dest) {
    // A subclass of Level throws here, and the exception passes up through Write(Theme) and
    // Write(Root), so it stops the whole save rather than just this level.
    if (obj.GetType() != typeof(Data.Level)) { TypeModel.ThrowUnexpectedSubtype(typeof(Data.Level), obj.GetType()); }
    string key = obj.key;
    // key is field 1, the only single string on a Level; when it is null nothing is written and a
    // reader keeps the key a new Level holds.
    if (key != null) {
      ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
      ProtoWriter.WriteString(key, dest);
    }
    // Each element gets its own field-2 tag instead of one packed block. For [5, 0, 9] this gives
    // three tag and value pairs, six bytes, and the zero is kept, since array elements are never
    // filtered the way scalar fields are.
    int[] panels = obj.panels;
    // A null array and a zero-length array both write nothing, so the reader cannot tell them
    // apart: either way case 2 never runs and panels stays as a new Level has it.
    if (panels != null) {
      foreach (int val in panels) {
        ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // strengths, backlayers, pieces and colors, fields 3 to 6, use the same per-element layout.
    // Nothing here ties their lengths to panels, so arrays of different lengths are stored as they
    // are and read back with those lengths.
    int[] strengths = obj.strengths;
    if (strengths != null) {
      foreach (int val in strengths) {
        ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] backlayers = obj.backlayers;
    if (backlayers != null) {
      foreach (int val in backlayers) {
        ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] pieces = obj.pieces;
    if (pieces != null) {
      foreach (int val in pieces) {
        ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] colors = obj.colors;
    if (colors != null) {
      foreach (int val in colors) {
        ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // Null elements are dropped rather than written as placeholders: ["a", null, "b"] becomes two
    // field-7 entries and reads back as ["a", "b"], so every index after a null shifts down by
    // one.
    string[] panelInfos = obj.panelInfos;
    if (panelInfos != null) {
      foreach (string val in panelInfos) {
        // The test is per element because a length-delimited string entry has no way to stand for
        // null.
        if (val != null) {
          ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
          ProtoWriter.WriteString(val, dest);
        }
      }
    }
    // Unlike scalar bools, false elements are written here, so [true, false] becomes two entries
    // under field 8 and both positions survive the round trip.
    bool[] startPieces = obj.startPieces;
    if (startPieces != null) {
      foreach (bool val in startPieces) {
        ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // Field 10 follows field 8 directly; numbers 9 and 11 are never written, and a reader that
      // meets them discards them in its default case.
      bool val = obj.isMaxMovesGame;
      // A false flag writes nothing, so after reading it keeps whatever a new Level holds; only
      // true is carried in the stream.
      if (val) {
        ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // Tags for fields 1 to 15 fit in one byte, so each of the flags at 12 to 15 costs two bytes
      // when true: one for the tag and one for the value.
      bool val = obj.isClearUnderLayerGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isClearIncreaserGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isClearNormalBlockGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isCollectSinkerGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // Field 16 is the first whose tag, 16×8+0 = 128, no longer fits in one varint byte; this and
      // every later field spends two bytes on its tag.
      bool val = obj.isCollectBoosterGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isClearClimberGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isSpecialItemOfferGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isTwoTwoGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // allowedMoves goes out only when non-zero; 25 moves is tag 20×8 = 160, two bytes, plus one
      // byte for the value 25, three bytes in all.
      int val = obj.allowedMoves;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // Field 23 follows 20; numbers 21 and 22 are not produced, and the reader skips them if they
    // appear.
    int[] scoreToReach = obj.scoreToReach;
    if (scoreToReach != null) {
      foreach (int val in scoreToReach) {
        ProtoWriter.WriteFieldHeader(23, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // numToGet is field 30; numbers 24 to 29 are never written by this class.
    int[] numToGet = obj.numToGet;
    if (numToGet != null) {
      foreach (int val in numToGet) {
        ProtoWriter.WriteFieldHeader(30, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // sinkerEnable is field 33, followed by sinkerMaxOnScreen at 36 and sinkerGoal at 38; the
      // reader matches these members by exactly these numbers in cases 33, 36 and 38.
      bool val = obj.sinkerEnable;
      if (val) {
        ProtoWriter.WriteFieldHeader(33, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.sinkerMaxOnScreen;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(36, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // Zeros inside sinkerGoal are written like any other element, so [0, 4] reads back with both
    // values in place even though a scalar 0 would be left out.
    int[] sinkerGoal = obj.sinkerGoal;
    if (sinkerGoal != null) {
      foreach (int val in sinkerGoal) {
        ProtoWriter.WriteFieldHeader(38, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // easyProbability, normalProbability and hardProbability, fields 40 to 42, are written as
    // three independent arrays. Nothing here checks that they have the same length or any
    // particular sum, so each is stored exactly as held.
    int[] easyProbability = obj.easyProbability;
    if (easyProbability != null) {
      foreach (int val in easyProbability) {
        ProtoWriter.WriteFieldHeader(40, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] normalProbability = obj.normalProbability;
    if (normalProbability != null) {
      foreach (int val in normalProbability) {
        ProtoWriter.WriteFieldHeader(41, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] hardProbability = obj.hardProbability;
    if (hardProbability != null) {
      foreach (int val in hardProbability) {
        ProtoWriter.WriteFieldHeader(42, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // moveBombEnable at 43 and the interval, minimum and maximum at 44 to 46 are written
      // independently: a true flag with a zero interval writes only field 43, and non-zero numbers
      // with a false flag write only the numbers.
      bool val = obj.moveBombEnable;
      if (val) {
        ProtoWriter.WriteFieldHeader(43, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.moveBombGenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(44, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.moveBombMinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(45, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.moveBombMaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(46, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // defaultFallBackTime is a single int at 47, while fallBackTime at 48 is an array; each
      // follows its own omission rule, zero for the scalar and null or empty for the array.
      int val = obj.defaultFallBackTime;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(47, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] fallBackTime = obj.fallBackTime;
    if (fallBackTime != null) {
      foreach (int val in fallBackTime) {
        ProtoWriter.WriteFieldHeader(48, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // Fields 49 to 51 are plain varints left out at zero; a negative value in any of them costs
      // ten bytes on the wire.
      int val = obj.collectedBlockForSpecialOffer;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(49, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.howManyTargetBlockForSpecialOffer;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(50, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.specialOfferBlock;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(51, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // specialPieces is field 53; number 52 is never written, and the reader skips it.
    int[] specialPieces = obj.specialPieces;
    if (specialPieces != null) {
      foreach (int val in specialPieces) {
        ProtoWriter.WriteFieldHeader(53, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // climberMaxOnScreen at 54 and climberTargetCount at 55 are left out at zero and restored
      // from the constructor on reading.
      int val = obj.climberMaxOnScreen;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(54, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.climberTargetCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(55, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // Each climberSpawn element costs a two-byte tag plus its value, so nine values below 128 take
    // 9×(2+1) = 27 bytes. A packed block holding the same values is also accepted by case 56 of
    // the reader.
    int[] climberSpawn = obj.climberSpawn;
    if (climberSpawn != null) {
      foreach (int val in climberSpawn) {
        ProtoWriter.WriteFieldHeader(56, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // climberGenerateInterval is field 57; climberspawnInterval further down is a separate
      // member written as field 227, and the two are never combined.
      int val = obj.climberGenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(57, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The randomchanger settings occupy fields 58 to 62: the flag, then interval, minimum,
      // maximum and the conversion array. randomChangerGenerateCount, spelled with a capital C, is
      // a separate member at field 85.
      bool val = obj.randomchangerEnable;
      if (val) {
        ProtoWriter.WriteFieldHeader(58, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.randomchangerGenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(59, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.randomchangerMinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(60, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.randomchangerMaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(61, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // randomchangerConvertProbability, field 62, is written element by element with zeros kept, so
    // its length and positions survive the round trip.
    int[] randomchangerConvertProbability = obj.randomchangerConvertProbability;
    if (randomchangerConvertProbability != null) {
      foreach (int val in randomchangerConvertProbability) {
        ProtoWriter.WriteFieldHeader(62, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The chameleon settings occupy fields 63 to 67, with chameleonGenerateCount later at 86 and
      // chameleonTargetCount at 99; only the field numbers tie each to its reader case.
      bool val = obj.chameleonEnable;
      if (val) {
        ProtoWriter.WriteFieldHeader(63, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.chameleonGenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(64, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.chameleonMinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(65, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.chameleonMaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(66, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // chameleonSpawnColumn, field 67, is an int array; nothing here checks its values against the
    // board layout held in panels.
    int[] chameleonSpawnColumn = obj.chameleonSpawnColumn;
    if (chameleonSpawnColumn != null) {
      foreach (int val in chameleonSpawnColumn) {
        ProtoWriter.WriteFieldHeader(67, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // twoTwoPieceCount is field 68; numbers 69 to 77 are never written, and portalTypes follows
      // at 78.
      int val = obj.twoTwoPieceCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(68, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // portalTypes at 78 and portalIndices at 79 are written as separate runs; nothing here checks
    // that their lengths agree.
    int[] portalTypes = obj.portalTypes;
    if (portalTypes != null) {
      foreach (int val in portalTypes) {
        ProtoWriter.WriteFieldHeader(78, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] portalIndices = obj.portalIndices;
    if (portalIndices != null) {
      foreach (int val in portalIndices) {
        ProtoWriter.WriteFieldHeader(79, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // defaultSpawnColumn is field 80; like the other spawn-column arrays it is read back by
    // appending, in stream order.
    int[] defaultSpawnColumn = obj.defaultSpawnColumn;
    if (defaultSpawnColumn != null) {
      foreach (int val in defaultSpawnColumn) {
        ProtoWriter.WriteFieldHeader(80, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // sinkerGenerateInterval at 81 and sinkerGenerateCount at 82 are sinker settings numbered
      // far from 33 to 38; the reader matches field numbers, not the order in which members are
      // declared.
      int val = obj.sinkerGenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(81, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.sinkerGenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(82, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // moveBombGenerateCount is field 84; number 83 is never produced.
      int val = obj.moveBombGenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(84, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.randomChangerGenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(85, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.chameleonGenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(86, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // Fields 87 to 92 are flags written only when true; each then costs three bytes, a
      // two-byte tag and a value byte of 1.
      bool val = obj.isClearBlockerGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(87, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isClearCageGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(88, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isClearFixedMultiBlocker;
      if (val) {
        ProtoWriter.WriteFieldHeader(89, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isClearColorMatchBlocker;
      if (val) {
        ProtoWriter.WriteFieldHeader(90, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isClearMoveBombGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(91, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isClearRandomChangerGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(92, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    // sinkers at 93 and blockers at 94 are int arrays; a reader appends each run of entries to
    // whatever array the target already holds.
    int[] sinkers = obj.sinkers;
    if (sinkers != null) {
      foreach (int val in sinkers) {
        ProtoWriter.WriteFieldHeader(93, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] blockers = obj.blockers;
    if (blockers != null) {
      foreach (int val in blockers) {
        ProtoWriter.WriteFieldHeader(94, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // Each non-null ImpressionInfo becomes its own field-95 entry: StartSubItem opens a
    // length-prefixed sub-item, the nested Write fills the body, and EndSubItem closes it and
    // settles its length, so the three calls must stay paired and in this order. Null elements are
    // dropped, which shortens the array that is read back.
    Data.ImpressionInfo[] blockerInfos = obj.blockerInfos;
    if (blockerInfos != null) {
      foreach (Data.ImpressionInfo val in blockerInfos) {
        if (val != null) {
          ProtoWriter.WriteFieldHeader(95, ProtoBuf.WireType.String, dest);
          global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(val, dest);
          // The nested Write applies its own exact-type check, so an ImpressionInfo subclass in
          // this array throws partway through the Level.
          Write(val, dest);
          ProtoWriter.EndSubItem(token, dest);
        }
      }
    }
    // treasureSpawnColumn is field 96, written element by element with zeros kept.
    int[] treasureSpawnColumn = obj.treasureSpawnColumn;
    if (treasureSpawnColumn != null) {
      foreach (int val in treasureSpawnColumn) {
        ProtoWriter.WriteFieldHeader(96, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The flags at 97 and 98 and chameleonTargetCount at 99 each go out only when true or
      // non-zero.
      bool val = obj.isClearBigBlokcerGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(97, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isClearChameleonGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(98, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.chameleonTargetCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(99, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // isClearMultiColorBlocker at 100 and multiColorBlockerTargetCount at 101 are independent;
      // either can be written without the other.
      bool val = obj.isClearMultiColorBlocker;
      if (val) {
        ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.multiColorBlockerTargetCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(101, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // blockSpreaderGeneratePiece at 102 and blockSpreaderGenerateColor at 103 are single ints
      // left out at zero, unlike the spreader array at 221.
      int val = obj.blockSpreaderGeneratePiece;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(102, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.blockSpreaderGenerateColor;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(103, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // blockerSpawnColumn is field 104, written unpacked like the other int arrays.
    int[] blockerSpawnColumn = obj.blockerSpawnColumn;
    if (blockerSpawnColumn != null) {
      foreach (int val in blockerSpawnColumn) {
        ProtoWriter.WriteFieldHeader(104, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // difficulty at 105 is written only when non-zero, so a level of difficulty 0 and one whose
      // difficulty was never set look the same in the stream.
      int val = obj.difficulty;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(105, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // specificBlockGenerate is field 106; its elements, zeros included, are written in array
    // order.
    int[] specificBlockGenerate = obj.specificBlockGenerate;
    if (specificBlockGenerate != null) {
      foreach (int val in specificBlockGenerate) {
        ProtoWriter.WriteFieldHeader(106, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.fixedMultiBlockerTargetCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(107, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The doubleLife settings occupy fields 108 to 113: flag, interval, minimum, maximum, count
      // and then the spawn-column array.
      bool val = obj.doubleLifeEnable;
      if (val) {
        ProtoWriter.WriteFieldHeader(108, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.doubleLifeGenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(109, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.doubleLifeMinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(110, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.doubleLifeMaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(111, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.doubleLifeGenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(112, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] doubleLifeSpawnColumn = obj.doubleLifeSpawnColumn;
    if (doubleLifeSpawnColumn != null) {
      foreach (int val in doubleLifeSpawnColumn) {
        ProtoWriter.WriteFieldHeader(113, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // dropDirections is field 114; each value, including 0, becomes its own entry.
    int[] dropDirections = obj.dropDirections;
    if (dropDirections != null) {
      foreach (int val in dropDirections) {
        ProtoWriter.WriteFieldHeader(114, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // conveyorInfos at 115 drops null elements the same way as panelInfos, so ["x", null] reads
    // back as ["x"].
    string[] conveyorInfos = obj.conveyorInfos;
    if (conveyorInfos != null) {
      foreach (string val in conveyorInfos) {
        if (val != null) {
          ProtoWriter.WriteFieldHeader(115, ProtoBuf.WireType.String, dest);
          ProtoWriter.WriteString(val, dest);
        }
      }
    }
    {
      // isClearHiddenPiece at 116 and hiddnePieceTargetCount at 117 are written only when true and
      // non-zero.
      bool val = obj.isClearHiddenPiece;
      if (val) {
        ProtoWriter.WriteFieldHeader(116, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.hiddnePieceTargetCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(117, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // puzzleInfos at 118 is a string array; null elements are dropped and the rest keep their
    // relative order.
    string[] puzzleInfos = obj.puzzleInfos;
    if (puzzleInfos != null) {
      foreach (string val in puzzleInfos) {
        if (val != null) {
          ProtoWriter.WriteFieldHeader(118, ProtoBuf.WireType.String, dest);
          ProtoWriter.WriteString(val, dest);
        }
      }
    }
    {
      // isBossGame is field 119; number 120 is never written, and the next arrays are
      // startBlockers at 121 and angryBlockers at 122.
      bool val = obj.isBossGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(119, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    int[] startBlockers = obj.startBlockers;
    if (startBlockers != null) {
      foreach (int val in startBlockers) {
        ProtoWriter.WriteFieldHeader(121, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] angryBlockers = obj.angryBlockers;
    if (angryBlockers != null) {
      foreach (int val in angryBlockers) {
        ProtoWriter.WriteFieldHeader(122, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // bossHealth is field 125; numbers 123 and 124 are never written.
      int val = obj.bossHealth;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(125, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.bossAngryHealth;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(126, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The boss attack settings use fields 127 to 133: per-move and count values, the probability
      // array at 129, their angry counterparts at 130 to 132, and maxBossAttackCountOnScreen at
      // 133.
      int val = obj.bossAttackPerMove;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(127, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.bossAttackCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(128, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] bossAttackProbability = obj.bossAttackProbability;
    if (bossAttackProbability != null) {
      foreach (int val in bossAttackProbability) {
        ProtoWriter.WriteFieldHeader(129, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.bossAngryAttackPerMove;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(130, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.bossAngryAttackCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(131, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] bossAngryAttackProbability = obj.bossAngryAttackProbability;
    if (bossAngryAttackProbability != null) {
      foreach (int val in bossAngryAttackProbability) {
        ProtoWriter.WriteFieldHeader(132, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.maxBossAttackCountOnScreen;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(133, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The flags at 134, 135, 137, 138 and 139 and movingMoleTargetCount at 136 follow the same
      // skip-on-default rule.
      bool val = obj.isHardLevel;
      if (val) {
        ProtoWriter.WriteFieldHeader(134, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isMovingMoleGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(135, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.movingMoleTargetCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(136, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      bool val = obj.isTimerGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(137, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isMissionNormalGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(138, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.iscaveBossGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(139, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // givenTime is the only float: it uses wire type Fixed32, tag 140×8+5 = 1125, which takes
      // two bytes, followed by exactly four value bytes. The comparison treats -0.0 as equal to 0,
      // so neither zero is written, while NaN compares unequal and is written.
      float val = obj.givenTime;
      if (val != default(float)) {
        ProtoWriter.WriteFieldHeader(140, ProtoBuf.WireType.Fixed32, dest);
        ProtoWriter.WriteSingle(val, dest);
      }
    }
    {
      // Fields 141 to 150 are five pairs of RequiredWin and EndsGame flags; each flag is written
      // separately, only when true, and nothing here relates one member of a pair to the other.
      bool val = obj.scoreRequiredWin;
      if (val) {
        ProtoWriter.WriteFieldHeader(141, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.scoreEndsGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(142, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.shadesRequiredWin;
      if (val) {
        ProtoWriter.WriteFieldHeader(143, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.shadesEndsGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(144, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.chocolateRequiredWin;
      if (val) {
        ProtoWriter.WriteFieldHeader(145, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.chocolateEndsGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(146, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.typesRequiredWin;
      if (val) {
        ProtoWriter.WriteFieldHeader(147, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.typesEndsGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(148, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.treasureRequiredWin;
      if (val) {
        ProtoWriter.WriteFieldHeader(149, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.treasureEndsGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(150, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // sinker1 and sinker2 are fields 151 and 152; sinker3 to sinker6 follow much later at 197,
      // 198, 215 and 216.
      int val = obj.sinker1;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(151, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.sinker2;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(152, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // sinkerChanceToSpawn is field 153, a plain int left out at zero; no range is enforced.
      int val = obj.sinkerChanceToSpawn;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(153, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // useTypeProbability is field 154, a flag written only when true.
      bool val = obj.useTypeProbability;
      if (val) {
        ProtoWriter.WriteFieldHeader(154, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // The effectAbsorber settings occupy 155 to 158, with effectAbsorberGenerateCount at 169 and
      // effectAbsorberTargetCount at 185.
      bool val = obj.effectAbsorberEnable;
      if (val) {
        ProtoWriter.WriteFieldHeader(155, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.effectAbsorberGenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(156, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorberMinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(157, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorberMaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(158, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The caveboss settings occupy fields 159 to 167; the two arrays among them, attack
      // probability at 166 and attacker spawn column at 167, keep zero elements.
      int val = obj.cavebossHealth;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(159, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.cavebossAttackInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(160, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.cavebossAttackerDropProbability;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(161, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.cavebossAttackerMinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(162, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.cavebossAttackerMaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(163, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.cavebossAttackMinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(164, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.cavebossAttackMaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(165, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // cavebossAttackProbability is field 166; each element is tagged on its own, so its length
    // survives the round trip.
    int[] cavebossAttackProbability = obj.cavebossAttackProbability;
    if (cavebossAttackProbability != null) {
      foreach (int val in cavebossAttackProbability) {
        ProtoWriter.WriteFieldHeader(166, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] cavebossAttackerSpawnColumn = obj.cavebossAttackerSpawnColumn;
    if (cavebossAttackerSpawnColumn != null) {
      foreach (int val in cavebossAttackerSpawnColumn) {
        ProtoWriter.WriteFieldHeader(167, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // episodeIdx is field 168, stored only when non-zero, so a level whose episodeIdx is 0 reads
      // back with the constructor's value.
      int val = obj.episodeIdx;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(168, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorberGenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(169, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The missionNormal settings occupy 170 to 175 with the enable flag last; the order of
      // fields on the wire does not matter to the reader, which handles each number whenever it
      // appears.
      int val = obj.missionNormalTargetCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(170, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.missionNormalGenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(171, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.missionNormalGenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(172, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.missionNormalMinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(173, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.missionNormalMaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(174, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      bool val = obj.missionNormalEnable;
      if (val) {
        ProtoWriter.WriteFieldHeader(175, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // The witchboss settings occupy fields 176 to 181: type, minimum and maximum attack counts,
      // action per move, heal count and the conversion array.
      int val = obj.witchbossType;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(176, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.minwitchBossAttackCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(177, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.maxwitchBossAttackCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(178, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.witchbossActionPerMove;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(179, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.witchbossHealCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(180, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    int[] witchbossAttackConvertProbability = obj.witchbossAttackConvertProbability;
    if (witchbossAttackConvertProbability != null) {
      foreach (int val in witchbossAttackConvertProbability) {
        ProtoWriter.WriteFieldHeader(181, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The flags at 182 to 184 and effectAbsorberTargetCount at 185 are written only when true or
      // non-zero.
      bool val = obj.isFixedMultiBlocker;
      if (val) {
        ProtoWriter.WriteFieldHeader(182, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isCageGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(183, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      bool val = obj.isEffectAbsorberGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(184, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.effectAbsorberTargetCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(185, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // bossAttackBlocks at 186 is a bool array; false elements are written, so positions are kept
    // exactly.
    bool[] bossAttackBlocks = obj.bossAttackBlocks;
    if (bossAttackBlocks != null) {
      foreach (bool val in bossAttackBlocks) {
        ProtoWriter.WriteFieldHeader(186, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // The effectAbsorber2 settings use 187 to 191, with effectAbsorber2CollectGoal at 194; the
      // count precedes the enable flag here, which the reader does not depend on.
      int val = obj.effectAbsorber2GenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(187, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      bool val = obj.effectAbsorber2Enable;
      if (val) {
        ProtoWriter.WriteFieldHeader(188, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.effectAbsorber2GenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(189, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorber2MinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(190, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorber2MaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(191, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      bool val = obj.isClearBoosterEffectAbsorberGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(192, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    // pieceStrengths is field 193; its entries are written individually, zeros included.
    int[] pieceStrengths = obj.pieceStrengths;
    if (pieceStrengths != null) {
      foreach (int val in pieceStrengths) {
        ProtoWriter.WriteFieldHeader(193, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorber2CollectGoal;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(194, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // isClearColorMatchningBlockerGame at 195 and colorMatchBlockerTargetCount at 196 follow the
      // skip-on-default rule.
      bool val = obj.isClearColorMatchningBlockerGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(195, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.colorMatchBlockerTargetCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(196, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // sinker3 and sinker4 are fields 197 and 198, each left out at zero.
      int val = obj.sinker3;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(197, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.sinker4;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(198, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // blockerDirections is field 199, written unpacked like the other int arrays.
    int[] blockerDirections = obj.blockerDirections;
    if (blockerDirections != null) {
      foreach (int val in blockerDirections) {
        ProtoWriter.WriteFieldHeader(199, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // bombJumperFillingCount is field 200, left out at zero.
      int val = obj.bombJumperFillingCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(200, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The opener settings occupy fields 201 to 205: flag, interval, minimum, maximum and count.
      bool val = obj.openerEnable;
      if (val) {
        ProtoWriter.WriteFieldHeader(201, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.openerGenerateInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(202, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.openerMinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(203, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.openerMaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(204, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.openerGenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(205, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // The flag at 206, boosterAffectedBlockerTargetNumber at 207 and the flag at 208 each go out
      // only when set.
      bool val = obj.isClearBoosterAffectedBlockerGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(206, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.boosterAffectedBlockerTargetNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(207, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      bool val = obj.isClearBoosterEffectAbsorber2Game;
      if (val) {
        ProtoWriter.WriteFieldHeader(208, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      // The effectAbsorber3 settings occupy 209 to 214; its interval member is named
      // effectAbsorber3Interval, not GenerateInterval, and is written at 210.
      bool val = obj.effectAbsorber3Enable;
      if (val) {
        ProtoWriter.WriteFieldHeader(209, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.effectAbsorber3Interval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(210, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorber3MinNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(211, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorber3MaxNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(212, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorber3GenerateCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(213, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.effectAbsorber3TargetNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(214, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // sinker5 and sinker6 are fields 215 and 216, each left out at zero.
      int val = obj.sinker5;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(215, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.sinker6;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(216, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // isClearBigBurstBlockerGame is field 217, a flag written only when true.
      bool val = obj.isClearBigBurstBlockerGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(217, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    // puzzleTypes is field 218, an int array written element by element.
    int[] puzzleTypes = obj.puzzleTypes;
    if (puzzleTypes != null) {
      foreach (int val in puzzleTypes) {
        ProtoWriter.WriteFieldHeader(218, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // isClearHiddenGame at 219 and blockSpreaderCount at 220 follow the skip-on-default rule.
      bool val = obj.isClearHiddenGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(219, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.blockSpreaderCount;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(220, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    // spreader is field 221, an int array; zeros inside it are written.
    int[] spreader = obj.spreader;
    if (spreader != null) {
      foreach (int val in spreader) {
        ProtoWriter.WriteFieldHeader(221, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // isSpreaderGame is field 222, written only when true.
      bool val = obj.isSpreaderGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(222, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    // isSelectedMice at 223 is a bool array; every element, false ones included, is written, so
    // its length survives.
    bool[] isSelectedMice = obj.isSelectedMice;
    if (isSelectedMice != null) {
      foreach (bool val in isSelectedMice) {
        ProtoWriter.WriteFieldHeader(223, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    // puzzleGroupNumbers is field 224, an int array written in order.
    int[] puzzleGroupNumbers = obj.puzzleGroupNumbers;
    if (puzzleGroupNumbers != null) {
      foreach (int val in puzzleGroupNumbers) {
        ProtoWriter.WriteFieldHeader(224, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // isClearPuzzleGame at 225 and puzzleTargetNumber at 226 are left out at false and zero.
      bool val = obj.isClearPuzzleGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(225, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
    {
      int val = obj.puzzleTargetNumber;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(226, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // climberspawnInterval is field 227, distinct from climberGenerateInterval at 57.
      int val = obj.climberspawnInterval;
      if (val != default(int)) {
        ProtoWriter.WriteFieldHeader(227, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      // isScoreGame at 228 is the highest Level field. A new member needs an unused number here
      // and a matching case in Read(Level), because the two sides are tied only by that number.
      bool val = obj.isScoreGame;
      if (val) {
        ProtoWriter.WriteFieldHeader(228, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteBoolean(val, dest);
      }
    }
  }
  /// <summary>
  /// Fills a Level from the current sub-item, with one switch case per field number that
  /// Write(Level) produces. Scalars overwrite, while every array case appends what it reads to the
  /// array obj already holds, so reading into an existing Level extends its arrays rather than
  /// replacing them. Read(Theme) always passes null, so there each Level starts fresh.
  /// </summary>
  private static Data.Level Read(Data.Level obj, ProtoReader source) {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0) {
      switch (fieldNumber) {
        case 1:
          // Created on first use like the other readers; a Level sub-item with no known fields
          // still produces an object at the end of the method.
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            string val = source.ReadString();
            // Only a non-null string replaces key; an absent field 1 leaves the current key as it
            // is.
            if (val != null) { obj.key = val; }
          }
          break;
        case 2:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // The current array is taken first so that the values read now can be placed after it.
            int[] tmp = obj.panels;
            // Values are gathered in a list because their number is not known until the run of
            // entries ends.
            var tmpList = new List<int>();
            // The wire type shows which layout this entry uses: a varint means one element per
            // tag, as Write(Level) produces, while String means a packed, length-delimited block
            // of varints.
            if (source.WireType != global::ProtoBuf.WireType.String) {
              // The field number is kept so the loop below can recognise further entries of the
              // same field.
              int fd = source.FieldNumber;
              // The first value sits right after the tag already read. TryReadFieldHeader(fd) then
              // consumes the next tag only if it is field 2 again, so a run of consecutive field-2
              // entries is gathered in one pass, and any other tag is left for the outer loop.
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              // Packed form: the block is opened as a sub-item, varints are read while it still
              // has bytes left, and EndSubItem moves the reader past the block.
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            // Merge arithmetic: with panels already [7] and a run of [1, 2] in the stream, len is
            // 1 and cnt is 2, so arr has three slots and becomes [7, 1, 2]. With panels null, len
            // is 0 and arr holds just the new values.
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            // Copying only when len is positive skips Array.Copy when there is no earlier array.
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            // The combined array replaces panels, so the member always ends up pointing at a new
            // array after this case.
            if (tmp != null) { obj.panels = tmp; }
          }
          break;
        case 3:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // Field 3 can arrive in several separate runs, for example when another field's
            // entries sit between them; each run enters this case again and is appended after the
            // values already held.
            int[] tmp = obj.strengths;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.strengths = tmp; }
          }
          break;
        case 4:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // The same merge as field 2 applies: backlayers [1, 1] plus a packed block holding [2]
            // gives [1, 1, 2].
            int[] tmp = obj.backlayers;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.backlayers = tmp; }
          }
          break;
        case 5:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // pieces is rebuilt from the earlier array and the new run; the order of elements
            // follows the stream.
            int[] tmp = obj.pieces;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.pieces = tmp; }
          }
          break;
        case 6:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // colors, field 6, uses the same two-layout read and append.
            int[] tmp = obj.colors;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.colors = tmp; }
          }
          break;
        case 7:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // String arrays have no packed form, so there is no wire-type branch: each entry is a
            // length-delimited string under its own field-7 tag.
            string[] tmp = obj.panelInfos;
            var tmpList = new List<string>();
            int fd = source.FieldNumber;
            // A run of consecutive field-7 entries is collected in one pass, as for the int
            // arrays, using the same TryReadFieldHeader check.
            do { tmpList.Add(source.ReadString()); } while (source.TryReadFieldHeader(fd));
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new string[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.panelInfos = tmp; }
          }
          break;
        case 8:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // Bool arrays use the same two layouts as int arrays; Write(Level) produces one varint
            // per element, false ones included, so positions match what was written.
            bool[] tmp = obj.startPieces;
            var tmpList = new List<bool>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadBoolean()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadBoolean()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new bool[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.startPieces = tmp; }
          }
          break;
        case 10:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            // Scalar flags are overwritten by each occurrence, so the last field-10 entry decides
            // the value.
            obj.isMaxMovesGame = val;
          }
          break;
        case 12:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearUnderLayerGame = val;
          }
          break;
        case 13:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearIncreaserGame = val;
          }
          break;
        case 14:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearNormalBlockGame = val;
          }
          break;
        case 15:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isCollectSinkerGame = val;
          }
          break;
        case 16:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isCollectBoosterGame = val;
          }
          break;
        case 17:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearClimberGame = val;
          }
          break;
        case 18:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isSpecialItemOfferGame = val;
          }
          break;
        case 19:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isTwoTwoGame = val;
          }
          break;
        case 20:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            // A zero allowedMoves is never written, so this case runs only for non-zero values and
            // otherwise obj keeps its constructor value.
            obj.allowedMoves = val;
          }
          break;
        case 23:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // scoreToReach values are appended in stream order; reading the same Level body twice
            // into one object would double the array.
            int[] tmp = obj.scoreToReach;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.scoreToReach = tmp; }
          }
          break;
        case 30:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.numToGet;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.numToGet = tmp; }
          }
          break;
        case 33:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            // sinkerEnable is set only when field 33 is present; its absence leaves the existing
            // value.
            obj.sinkerEnable = val;
          }
          break;
        case 36:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinkerMaxOnScreen = val;
          }
          break;
        case 38:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.sinkerGoal;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.sinkerGoal = tmp; }
          }
          break;
        case 40:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // The three probability arrays, fields 40 to 42, are read independently, so each ends
            // up with exactly as many entries as were written for it.
            int[] tmp = obj.easyProbability;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.easyProbability = tmp; }
          }
          break;
        case 41:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.normalProbability;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.normalProbability = tmp; }
          }
          break;
        case 42:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.hardProbability;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.hardProbability = tmp; }
          }
          break;
        case 43:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.moveBombEnable = val;
          }
          break;
        case 44:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.moveBombGenerateInterval = val;
          }
          break;
        case 45:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.moveBombMinNumber = val;
          }
          break;
        case 46:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.moveBombMaxNumber = val;
          }
          break;
        case 47:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.defaultFallBackTime = val;
          }
          break;
        case 48:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // fallBackTime is appended like the other arrays, while defaultFallBackTime at case 47
            // is a single overwrite.
            int[] tmp = obj.fallBackTime;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.fallBackTime = tmp; }
          }
          break;
        case 49:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.collectedBlockForSpecialOffer = val;
          }
          break;
        case 50:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.howManyTargetBlockForSpecialOffer = val;
          }
          break;
        case 51:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.specialOfferBlock = val;
          }
          break;
        case 53:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.specialPieces;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.specialPieces = tmp; }
          }
          break;
        case 54:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.climberMaxOnScreen = val;
          }
          break;
        case 55:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.climberTargetCount = val;
          }
          break;
        case 56:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // A packed block from another writer, for example [3, 4, 5] in one length-delimited
            // entry, goes through the else branch and yields the same array as three separate
            // entries.
            int[] tmp = obj.climberSpawn;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.climberSpawn = tmp; }
          }
          break;
        case 57:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.climberGenerateInterval = val;
          }
          break;
        case 58:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.randomchangerEnable = val;
          }
          break;
        case 59:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.randomchangerGenerateInterval = val;
          }
          break;
        case 60:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.randomchangerMinNumber = val;
          }
          break;
        case 61:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.randomchangerMaxNumber = val;
          }
          break;
        case 62:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.randomchangerConvertProbability;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.randomchangerConvertProbability = tmp; }
          }
          break;
        case 63:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.chameleonEnable = val;
          }
          break;
        case 64:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.chameleonGenerateInterval = val;
          }
          break;
        case 65:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.chameleonMinNumber = val;
          }
          break;
        case 66:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.chameleonMaxNumber = val;
          }
          break;
        case 67:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.chameleonSpawnColumn;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.chameleonSpawnColumn = tmp; }
          }
          break;
        case 68:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.twoTwoPieceCount = val;
          }
          break;
        // Case labels jump from 68 to 78 because 69 to 77 are not used; entries with those numbers
        // fall to the default case.
        case 78:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.portalTypes;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.portalTypes = tmp; }
          }
          break;
        case 79:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.portalIndices;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.portalIndices = tmp; }
          }
          break;
        case 80:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.defaultSpawnColumn;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.defaultSpawnColumn = tmp; }
          }
          break;
        case 81:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinkerGenerateInterval = val;
          }
          break;
        case 82:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinkerGenerateCount = val;
          }
          break;
        case 84:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.moveBombGenerateCount = val;
          }
          break;
        case 85:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.randomChangerGenerateCount = val;
          }
          break;
        case 86:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.chameleonGenerateCount = val;
          }
          break;
        // Cases 87 to 92 each set one flag; a missing field leaves it false only if a new Level
        // starts false.
        case 87:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearBlockerGame = val;
          }
          break;
        case 88:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearCageGame = val;
          }
          break;
        case 89:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearFixedMultiBlocker = val;
          }
          break;
        case 90:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearColorMatchBlocker = val;
          }
          break;
        case 91:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearMoveBombGame = val;
          }
          break;
        case 92:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearRandomChangerGame = val;
          }
          break;
        case 93:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.sinkers;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.sinkers = tmp; }
          }
          break;
        case 94:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.blockers;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.blockers = tmp; }
          }
          break;
        case 95:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // blockerInfos elements are messages, so there is no packed path: every field-95 entry
            // is opened as a sub-item and read with a null target.
            Data.ImpressionInfo[] tmp = obj.blockerInfos;
            var tmpList = new List<Data.ImpressionInfo>();
            int fd = source.FieldNumber;
            do {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              // Passing null makes each element a new object, and Read(ImpressionInfo) never
              // returns null, so no null slot appears even for an empty sub-item.
              Data.ImpressionInfo item = Read((Data.ImpressionInfo)null, source);
              // EndSubItem must follow the nested Read so the reader has moved past this element's
              // bytes before TryReadFieldHeader looks for the next field-95 tag.
              ProtoReader.EndSubItem(token, source);
              tmpList.Add(item);
            } while (source.TryReadFieldHeader(fd));
            // The new ImpressionInfo items are appended after any the Level already had, in stream
            // order.
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new Data.ImpressionInfo[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.blockerInfos = tmp; }
          }
          break;
        case 96:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.treasureSpawnColumn;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.treasureSpawnColumn = tmp; }
          }
          break;
        case 97:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearBigBlokcerGame = val;
          }
          break;
        case 98:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearChameleonGame = val;
          }
          break;
        case 99:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.chameleonTargetCount = val;
          }
          break;
        case 100:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearMultiColorBlocker = val;
          }
          break;
        case 101:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.multiColorBlockerTargetCount = val;
          }
          break;
        case 102:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.blockSpreaderGeneratePiece = val;
          }
          break;
        case 103:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.blockSpreaderGenerateColor = val;
          }
          break;
        case 104:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.blockerSpawnColumn;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.blockerSpawnColumn = tmp; }
          }
          break;
        case 105:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.difficulty = val;
          }
          break;
        case 106:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.specificBlockGenerate;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.specificBlockGenerate = tmp; }
          }
          break;
        case 107:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.fixedMultiBlockerTargetCount = val;
          }
          break;
        case 108:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.doubleLifeEnable = val;
          }
          break;
        case 109:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.doubleLifeGenerateInterval = val;
          }
          break;
        case 110:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.doubleLifeMinNumber = val;
          }
          break;
        case 111:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.doubleLifeMaxNumber = val;
          }
          break;
        case 112:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.doubleLifeGenerateCount = val;
          }
          break;
        case 113:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.doubleLifeSpawnColumn;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.doubleLifeSpawnColumn = tmp; }
          }
          break;
        case 114:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.dropDirections;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.dropDirections = tmp; }
          }
          break;
        case 115:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // conveyorInfos, field 115, reads strings one entry at a time and appends them; null
            // elements dropped on writing simply do not appear.
            string[] tmp = obj.conveyorInfos;
            var tmpList = new List<string>();
            int fd = source.FieldNumber;
            do { tmpList.Add(source.ReadString()); } while (source.TryReadFieldHeader(fd));
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new string[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.conveyorInfos = tmp; }
          }
          break;
        case 116:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearHiddenPiece = val;
          }
          break;
        case 117:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.hiddnePieceTargetCount = val;
          }
          break;
        case 118:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // puzzleInfos, field 118, follows the same string-array path as cases 7 and 115.
            string[] tmp = obj.puzzleInfos;
            var tmpList = new List<string>();
            int fd = source.FieldNumber;
            do { tmpList.Add(source.ReadString()); } while (source.TryReadFieldHeader(fd));
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new string[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.puzzleInfos = tmp; }
          }
          break;
        case 119:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isBossGame = val;
          }
          break;
        // Number 120 has no case and is skipped; case 121 appends to startBlockers.
        case 121:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.startBlockers;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.startBlockers = tmp; }
          }
          break;
        case 122:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.angryBlockers;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.angryBlockers = tmp; }
          }
          break;
        // Cases 123 and 124 do not exist, so those numbers are skipped; bossHealth is field 125.
        case 125:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.bossHealth = val;
          }
          break;
        case 126:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.bossAngryHealth = val;
          }
          break;
        case 127:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.bossAttackPerMove = val;
          }
          break;
        case 128:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.bossAttackCount = val;
          }
          break;
        case 129:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.bossAttackProbability;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.bossAttackProbability = tmp; }
          }
          break;
        case 130:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.bossAngryAttackPerMove = val;
          }
          break;
        case 131:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.bossAngryAttackCount = val;
          }
          break;
        case 132:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.bossAngryAttackProbability;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.bossAngryAttackProbability = tmp; }
          }
          break;
        case 133:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.maxBossAttackCountOnScreen = val;
          }
          break;
        case 134:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isHardLevel = val;
          }
          break;
        case 135:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isMovingMoleGame = val;
          }
          break;
        case 136:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.movingMoleTargetCount = val;
          }
          break;
        case 137:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isTimerGame = val;
          }
          break;
        case 138:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isMissionNormalGame = val;
          }
          break;
        case 139:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.iscaveBossGame = val;
          }
          break;
        case 140:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // ReadSingle reads the four-byte value written with wire type Fixed32 under field 140.
            float val = source.ReadSingle();
            obj.givenTime = val;
          }
          break;
        case 141:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.scoreRequiredWin = val;
          }
          break;
        case 142:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.scoreEndsGame = val;
          }
          break;
        case 143:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.shadesRequiredWin = val;
          }
          break;
        case 144:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.shadesEndsGame = val;
          }
          break;
        case 145:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.chocolateRequiredWin = val;
          }
          break;
        case 146:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.chocolateEndsGame = val;
          }
          break;
        case 147:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.typesRequiredWin = val;
          }
          break;
        case 148:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.typesEndsGame = val;
          }
          break;
        case 149:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.treasureRequiredWin = val;
          }
          break;
        case 150:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.treasureEndsGame = val;
          }
          break;
        case 151:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinker1 = val;
          }
          break;
        case 152:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinker2 = val;
          }
          break;
        case 153:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinkerChanceToSpawn = val;
          }
          break;
        case 154:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.useTypeProbability = val;
          }
          break;
        case 155:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.effectAbsorberEnable = val;
          }
          break;
        case 156:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorberGenerateInterval = val;
          }
          break;
        case 157:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorberMinNumber = val;
          }
          break;
        case 158:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorberMaxNumber = val;
          }
          break;
        case 159:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.cavebossHealth = val;
          }
          break;
        case 160:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.cavebossAttackInterval = val;
          }
          break;
        case 161:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.cavebossAttackerDropProbability = val;
          }
          break;
        case 162:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.cavebossAttackerMinNumber = val;
          }
          break;
        case 163:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.cavebossAttackerMaxNumber = val;
          }
          break;
        case 164:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.cavebossAttackMinNumber = val;
          }
          break;
        case 165:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.cavebossAttackMaxNumber = val;
          }
          break;
        case 166:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // cavebossAttackProbability is appended like every other int array; its entries keep
            // their written order.
            int[] tmp = obj.cavebossAttackProbability;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.cavebossAttackProbability = tmp; }
          }
          break;
        case 167:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.cavebossAttackerSpawnColumn;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.cavebossAttackerSpawnColumn = tmp; }
          }
          break;
        case 168:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.episodeIdx = val;
          }
          break;
        case 169:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorberGenerateCount = val;
          }
          break;
        case 170:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.missionNormalTargetCount = val;
          }
          break;
        case 171:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.missionNormalGenerateCount = val;
          }
          break;
        case 172:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.missionNormalGenerateInterval = val;
          }
          break;
        case 173:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.missionNormalMinNumber = val;
          }
          break;
        case 174:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.missionNormalMaxNumber = val;
          }
          break;
        case 175:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.missionNormalEnable = val;
          }
          break;
        case 176:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.witchbossType = val;
          }
          break;
        case 177:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.minwitchBossAttackCount = val;
          }
          break;
        case 178:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.maxwitchBossAttackCount = val;
          }
          break;
        case 179:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.witchbossActionPerMove = val;
          }
          break;
        case 180:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.witchbossHealCount = val;
          }
          break;
        case 181:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.witchbossAttackConvertProbability;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.witchbossAttackConvertProbability = tmp; }
          }
          break;
        case 182:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isFixedMultiBlocker = val;
          }
          break;
        case 183:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isCageGame = val;
          }
          break;
        case 184:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isEffectAbsorberGame = val;
          }
          break;
        case 185:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorberTargetCount = val;
          }
          break;
        case 186:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // bossAttackBlocks reads bools in either layout and appends them, keeping false
            // entries in place.
            bool[] tmp = obj.bossAttackBlocks;
            var tmpList = new List<bool>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadBoolean()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadBoolean()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new bool[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.bossAttackBlocks = tmp; }
          }
          break;
        case 187:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber2GenerateCount = val;
          }
          break;
        case 188:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.effectAbsorber2Enable = val;
          }
          break;
        case 189:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber2GenerateInterval = val;
          }
          break;
        case 190:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber2MinNumber = val;
          }
          break;
        case 191:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber2MaxNumber = val;
          }
          break;
        case 192:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearBoosterEffectAbsorberGame = val;
          }
          break;
        case 193:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.pieceStrengths;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.pieceStrengths = tmp; }
          }
          break;
        case 194:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber2CollectGoal = val;
          }
          break;
        case 195:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearColorMatchningBlockerGame = val;
          }
          break;
        case 196:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.colorMatchBlockerTargetCount = val;
          }
          break;
        case 197:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinker3 = val;
          }
          break;
        case 198:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinker4 = val;
          }
          break;
        case 199:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.blockerDirections;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.blockerDirections = tmp; }
          }
          break;
        case 200:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.bombJumperFillingCount = val;
          }
          break;
        case 201:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.openerEnable = val;
          }
          break;
        case 202:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.openerGenerateInterval = val;
          }
          break;
        case 203:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.openerMinNumber = val;
          }
          break;
        case 204:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.openerMaxNumber = val;
          }
          break;
        case 205:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.openerGenerateCount = val;
          }
          break;
        case 206:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearBoosterAffectedBlockerGame = val;
          }
          break;
        case 207:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.boosterAffectedBlockerTargetNumber = val;
          }
          break;
        case 208:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearBoosterEffectAbsorber2Game = val;
          }
          break;
        case 209:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.effectAbsorber3Enable = val;
          }
          break;
        case 210:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber3Interval = val;
          }
          break;
        case 211:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber3MinNumber = val;
          }
          break;
        case 212:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber3MaxNumber = val;
          }
          break;
        case 213:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber3GenerateCount = val;
          }
          break;
        case 214:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.effectAbsorber3TargetNumber = val;
          }
          break;
        case 215:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinker5 = val;
          }
          break;
        case 216:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.sinker6 = val;
          }
          break;
        case 217:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearBigBurstBlockerGame = val;
          }
          break;
        case 218:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.puzzleTypes;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.puzzleTypes = tmp; }
          }
          break;
        case 219:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearHiddenGame = val;
          }
          break;
        case 220:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.blockSpreaderCount = val;
          }
          break;
        case 221:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.spreader;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.spreader = tmp; }
          }
          break;
        case 222:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isSpreaderGame = val;
          }
          break;
        case 223:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            // isSelectedMice, field 223, is a bool array read the same way as cases 8 and 186.
            bool[] tmp = obj.isSelectedMice;
            var tmpList = new List<bool>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadBoolean()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadBoolean()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new bool[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.isSelectedMice = tmp; }
          }
          break;
        case 224:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int[] tmp = obj.puzzleGroupNumbers;
            var tmpList = new List<int>();
            if (source.WireType != global::ProtoBuf.WireType.String) {
              int fd = source.FieldNumber;
              do { tmpList.Add(source.ReadInt32()); } while (source.TryReadFieldHeader(fd));
            } else {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              while (ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) { tmpList.Add(source.ReadInt32()); }
              ProtoReader.EndSubItem(token, source);
            }
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new int[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.puzzleGroupNumbers = tmp; }
          }
          break;
        case 225:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isClearPuzzleGame = val;
          }
          break;
        case 226:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.puzzleTargetNumber = val;
          }
          break;
        case 227:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            int val = source.ReadInt32();
            obj.climberspawnInterval = val;
          }
          break;
        // Case 228 is the highest number handled; any larger field number falls to the default
        // case.
        case 228:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          {
            bool val = source.ReadBoolean();
            obj.isScoreGame = val;
          }
          break;
        // Field numbers with no case, such as 9, 11, 21, 52 or 120, and any number above 228, land
        // here and are skipped according to their wire type.
        default:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
          source.SkipField();
          break;
      }
    }
    // An empty Level sub-item never enters the loop, so this line supplies a new Level and the
    // method never returns null.
    if (obj == null) { ProtoReader.NoteObject(obj = new Data.Level(), source); }
    return obj;
  }
  /// <summary>
  /// Writes a Root as at most one GameData sub-item under field 1, followed by one sub-item per
  /// non-null Theme under field 2. This is the top of the tree, so a full save nests Root, Theme,
  /// Level and ImpressionInfo in that order, each inside its parent's length-delimited entry.
  /// </summary>
  private static void Write(Data.Root obj, ProtoWriter dest) {
    // The exact-type check applies to the Root itself; each child Write repeats it for its own
    // type.
    if (obj.GetType() != typeof(Data.Root)) { TypeModel.ThrowUnexpectedSubtype(typeof(Data.Root), obj.GetType()); }
    {
      Data.GameData val = obj.gameData;
      // A null gameData writes nothing, so a reader's Root keeps gameData as a new Root has it.
      if (val != null) {
        ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        // The token returned here must be passed to EndSubItem after the nested Write, so that the
        // length of the GameData body is settled before the themes are written.
        global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(val, dest);
        Write(val, dest);
        ProtoWriter.EndSubItem(token, dest);
      }
    }
    Data.Theme[] themes = obj.themes;
    if (themes != null) {
      // Null themes are skipped, so [t1, null, t2] reads back as two themes with t2 moved to index
      // 1.
      foreach (Data.Theme val in themes) {
        if (val != null) {
          ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
          global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(val, dest);
          Write(val, dest);
          ProtoWriter.EndSubItem(token, dest);
        }
      }
    }
  }
  /// <summary>
  /// Fills a Root, reached through Deserialize with key 4. At this top level the loop runs until
  /// the input has no more fields, handling field 1 for gameData, field 2 for themes, and skipping
  /// the rest.
  /// </summary>
  private static Data.Root Read(Data.Root obj, ProtoReader source) {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0) {
      switch (fieldNumber) {
        case 1:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Root(), source); }
          {
            // The current gameData is passed to Read(GameData), so a second field-1 entry updates
            // the same object instead of replacing it; if gameData is null, Read(GameData) creates
            // one.
            Data.GameData val = obj.gameData;global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
            val = Read(val, source);
            ProtoReader.EndSubItem(token, source);
            Data.GameData tmp = val;
            // Read(GameData) never returns null, so once field 1 is seen this always stores a
            // GameData.
            if (tmp != null) { obj.gameData = tmp; }
          }
          break;
        case 2:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Root(), source); }
          {
            // Existing themes are kept and new ones appended: a Root passed in with 2 themes and a
            // stream holding 3 ends with 5.
            Data.Theme[] tmp = obj.themes;
            var tmpList = new List<Data.Theme>();
            int fd = source.FieldNumber;
            do {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              // Each theme is read with a null target, so it is always a new Theme built only from
              // its own sub-item.
              Data.Theme item = Read((Data.Theme)null, source);
              ProtoReader.EndSubItem(token, source);
              tmpList.Add(item);
            } while (source.TryReadFieldHeader(fd));
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            // The array is sized to the old length plus this run's count, and both parts are
            // copied into it in order.
            var arr = new Data.Theme[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.themes = tmp; }
          }
          break;
        default:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Root(), source); }
          source.SkipField();
          break;
      }
    }
    // Empty input yields a new Root, so deserializing a stream with no fields still gives an
    // object with null gameData and null themes unless the Root constructor sets them.
    if (obj == null) { ProtoReader.NoteObject(obj = new Data.Root(), source); }
    return obj;
  }
  /// <summary>
  /// Writes a Theme: the strings key, id and name as fields 1 to 3, then every non-null Level under
  /// field 8 and every non-null Episode under field 9. Numbers 4 to 7 are not produced, and the
  /// reader skips them.
  /// </summary>
  private static void Write(Data.Theme obj, ProtoWriter dest) {
    if (obj.GetType() != typeof(Data.Theme)) { TypeModel.ThrowUnexpectedSubtype(typeof(Data.Theme), obj.GetType()); }
    string key = obj.key;
    if (key != null) {
      ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
      ProtoWriter.WriteString(key, dest);
    }
    // id and name follow the key's rule: a null string writes nothing and a reader leaves the
    // member unchanged.
    string id = obj.id;
    if (id != null) {
      ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
      ProtoWriter.WriteString(id, dest);
    }
    string name = obj.name;
    if (name != null) {
      ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
      ProtoWriter.WriteString(name, dest);
    }
    // All levels are written before any episode, but each list keeps its own order, since the
    // reader appends entries in the order they arrive.
    Data.Level[] levels = obj.levels;
    if (levels != null) {
      foreach (Data.Level val in levels) {
        if (val != null) {
          ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, dest);
          // Each Level goes into its own length-delimited sub-item, so its many fields cannot run
          // into the Theme's own fields 8 and 9.
          global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(val, dest);
          Write(val, dest);
          ProtoWriter.EndSubItem(token, dest);
        }
      }
    }
    // Null episodes are skipped, so an array with a null in the middle reads back shorter, with
    // later episodes moved up.
    Data.Episode[] episodes = obj.episodes;
    if (episodes != null) {
      foreach (Data.Episode val in episodes) {
        if (val != null) {
          ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, dest);
          global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(val, dest);
          Write(val, dest);
          ProtoWriter.EndSubItem(token, dest);
        }
      }
    }
  }
  /// <summary>
  /// Fills a Theme from the current sub-item; strings overwrite when present, and levels and
  /// episodes are appended to any arrays obj already holds.
  /// </summary>
  private static Data.Theme Read(Data.Theme obj, ProtoReader source) {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0) {
      switch (fieldNumber) {
        case 1:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Theme(), source); }
          {
            string val = source.ReadString();
            if (val != null) { obj.key = val; }
          }
          break;
        case 2:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Theme(), source); }
          {
            string val = source.ReadString();
            if (val != null) { obj.id = val; }
          }
          break;
        case 3:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Theme(), source); }
          {
            string val = source.ReadString();
            if (val != null) { obj.name = val; }
          }
          break;
        case 8:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Theme(), source); }
          {
            // levels gathers every consecutive field-8 entry in one pass; if episodes sit between
            // two runs of levels, the case runs again and the second run is appended.
            Data.Level[] tmp = obj.levels;
            var tmpList = new List<Data.Level>();
            int fd = source.FieldNumber;
            do {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              // Each Level is read with a null target, so the append behaviour inside Read(Level)
              // never mixes two levels' arrays.
              Data.Level item = Read((Data.Level)null, source);
              ProtoReader.EndSubItem(token, source);
              tmpList.Add(item);
            } while (source.TryReadFieldHeader(fd));
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new Data.Level[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.levels = tmp; }
          }
          break;
        case 9:
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Theme(), source); }
          {
            // episodes, field 9, is collected and appended the same way as levels.
            Data.Episode[] tmp = obj.episodes;
            var tmpList = new List<Data.Episode>();
            int fd = source.FieldNumber;
            do {
              global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
              // Each Episode comes from its own sub-item and is never null, because Read(Episode)
              // always returns an object.
              Data.Episode item = Read((Data.Episode)null, source);
              ProtoReader.EndSubItem(token, source);
              tmpList.Add(item);
            } while (source.TryReadFieldHeader(fd));
            int len = tmp == null ? 0 : tmp.Length; int cnt = tmpList.Count;
            var arr = new Data.Episode[len + cnt];
            if (len > 0) Array.Copy(tmp, arr, len);
            tmpList.CopyTo(arr, len);
            tmp = arr;
            if (tmp != null) { obj.episodes = tmp; }
          }
          break;
        default:
          // Numbers 4 to 7 and anything above 9 are skipped here, so a Theme body with other
          // fields still reads.
          if (obj == null) { ProtoReader.NoteObject(obj = new Data.Theme(), source); }
          source.SkipField();
          break;
      }
    }
    // An empty Theme sub-item still yields a new Theme, so themes read through Read(Root) never
    // contain null.
    if (obj == null) { ProtoReader.NoteObject(obj = new Data.Theme(), source); }
    return obj;
  }

  /// <summary>
  /// Array.IndexOf compares Type objects by equality, so only the six exact types get a key from 0
  /// to 5, and a subclass or any other type gets -1, marking it as a type this model does not
  /// handle.
  /// </summary>
  protected override int GetKeyImpl(System.Type type) {
    return Array.IndexOf(knownTypes, type);
  } 

  /// <summary>
  /// key is the index that GetKeyImpl returned, so each case casts to the type at that position in
  /// knownTypes and calls its Write; the writer is already positioned inside the message body.
  /// </summary>
  protected override void Serialize(int key, object value, ProtoWriter dest) {
    switch (key) {
      case 0: DataBuilder.Write((Data.Episode)value, dest); break;
      case 1: DataBuilder.Write((Data.GameData)value, dest); break;
      case 2: DataBuilder.Write((Data.ImpressionInfo)value, dest); break;
      case 3: DataBuilder.Write((Data.Level)value, dest); break;
      case 4: DataBuilder.Write((Data.Root)value, dest); break;
      case 5: DataBuilder.Write((Data.Theme)value, dest); break;
      // A key outside 0 to 5 writes nothing and raises no error.
      default: break;
    }
  }

  /// <summary>
  /// value is an existing object to update, or null to build a new one; casting null to any of
  /// these classes succeeds, so a null value reaches Read with a null target and a fresh object is
  /// created.
  /// </summary>
  protected override object Deserialize(int key, object value, ProtoReader source) {
    switch (key) {
      case 0: return DataBuilder.Read((Data.Episode)value, source);
      case 1: return DataBuilder.Read((Data.GameData)value, source);
      case 2: return DataBuilder.Read((Data.ImpressionInfo)value, source);
      case 3: return DataBuilder.Read((Data.Level)value, source);
      case 4: return DataBuilder.Read((Data.Root)value, source);
      case 5: return DataBuilder.Read((Data.Theme)value, source);
      // A key outside 0 to 5 returns null; for the six known keys the Read methods never return
      // null.
      default: return null;
    }
  }
}
