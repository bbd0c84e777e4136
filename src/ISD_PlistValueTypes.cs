/// <summary>
/// Lists the value kinds a plist entry can take, String through Dictionary.
/// </summary>
public enum ISD_PlistValueTypes {
      String,
      Integer,
      Float,
      Boolean,
      Array,
      Dictionary
}
