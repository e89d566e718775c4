// Namespaces that the game's files import while the types they held are declared elsewhere or are not needed.
namespace RalbeVo { }
namespace SocketProto { }
namespace JALVEDOR.Game { }
namespace PopFish.Model.Server { }
namespace National.GUIElements { }
namespace Assets._Solsalor.Match_Tree_Engine.UI.EasterEggs { }
