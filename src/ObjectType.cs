// Type of the objType field on CheckPointMgt; no values are used.
public enum ObjectType {
}
