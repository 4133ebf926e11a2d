/// <summary>
/// Namespaces that the scripts import but that hold nothing they call.
/// </summary>
namespace Dorvotra.IO { }
namespace Dorvotra.Resource { }
namespace Dorvotra.Event { }
namespace Dorvotra.SoundScript { }
