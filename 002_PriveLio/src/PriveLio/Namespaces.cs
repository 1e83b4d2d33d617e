/*
 * Namespaces that the game's using lines name and that hold nothing the game calls: declared here
 * so that those using lines compile.
 */
namespace PriveLio.ADS { }
namespace PriveLio.IOEx { }
namespace PriveLio.Resource { }
namespace PriveLio.Json { }
namespace PriveLio.Serializers { }
namespace PriveLio.Serialization { }
namespace PriveLio.Extensions { }
namespace PriveLio.ExtensionMethod { }
