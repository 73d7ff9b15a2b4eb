// Stands in for ROBOTC's binder: the key of a program variable block; callers cast it from a VByte.
public enum TBinderVariableKey
{
}
