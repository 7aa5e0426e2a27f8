// Stand-in namespaces: the scripts name these in using lines but use no type from them.
namespace Ixnelix.Abstract { }
namespace Blacklight.Common { }
namespace UnityEngine.UI { }
