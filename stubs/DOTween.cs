// The screen imports DG.Tweening and calls none of it: an empty namespace lets the import compile.
namespace DG.Tweening { }
