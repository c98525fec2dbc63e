// Placeholders, not the real code: namespaces that the scripts import and use nothing of. P31RestKit and
// SimpleJSON are plug-ins that no package registry serves; UnityEngine.UI and UnityEngine.SceneManagement
// belong to the Unity engine, which the stand-in in UnityEngine/ replaces.
namespace P31RestKit
{
}

namespace SimpleJSON
{
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.SceneManagement
{
}
