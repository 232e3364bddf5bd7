// Stand-in for Boo's runtime (Boo.Lang): the members the converted scripts call.

namespace Boo.Lang {
	/// <summary>
	/// Declares no Call member, unlike Boo's ICallable, which declares Call(object[]).
	/// </summary>
	public interface ICallable {}
}

