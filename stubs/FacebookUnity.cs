// Plain stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): only the namespace, which a script
// names in a using; the SDK is not used otherwise.
// An empty namespace leaves nothing in the assembly, and a using of it from the game then fails: this public
// placeholder type (used by nothing) makes the namespace exist.
namespace Facebook.Unity
{
    public static class NamespacePlaceholder { }
}
