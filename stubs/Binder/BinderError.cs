// Stands in for ROBOTC's binder: why a binder call failed.
namespace BinderMessages
{
	public enum BinderError
	{
		UnboundDevice
	}
}
