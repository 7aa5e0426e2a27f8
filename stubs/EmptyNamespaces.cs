// Stand-in namespaces: the first commit names these in using lines but uses no type from them.
namespace Ixnelix.Abstract { }
namespace Blacklight.Common { }
namespace UnityEngine.UI { }
