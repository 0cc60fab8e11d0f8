// The namespace of the program's LINQ and XML helpers (RemoteConfig.cs imports it); the data-model issue fills it.
namespace LinqTools
{
}
