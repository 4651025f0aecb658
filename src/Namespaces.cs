// Namespaces that the game's using directives name and whose types live elsewhere.
namespace Command.Client { }
namespace Battle { }
namespace SceneElement.Map { }
namespace Quabetro.Framework { }
