// Stand-in namespaces that src files import but use nothing from (UniRx, VacuumShaders, Photon's lobby sample, UI Extensions, Unity IAP, UNet, Stores, Pool Manager, Standard Assets input, plyGame abilities, plyCommon resources); each holds one placeholder so the namespace exists.
namespace UniRx { class ImportedNamespace { } }
namespace VacuumShaders.TerrainToMesh { class ImportedNamespace { } }
namespace Prototype.NetworkLobby { class ImportedNamespace { } }
namespace UnityEngine.UI.Extensions { class ImportedNamespace { } }
namespace UnityEngine.Purchasing { class ImportedNamespace { } }
namespace UnityEngine.Networking { class ImportedNamespace { } }
namespace UnityEngine.Rendering { class ImportedNamespace { } }
namespace Stores { class ImportedNamespace { } }
namespace PathologicalGames { class ImportedNamespace { } }
namespace UnityStandardAssets.CrossPlatformInput { class ImportedNamespace { } }
namespace plyGame.Abilities { class ImportedNamespace { } }
namespace plyCommon.GameResources { class ImportedNamespace { } }
