// Namespaces that parts import (with using) without taking a type from them; declaring them lets those usings compile.
namespace TELTATRO.TextUtilitiesKit.Features.Localization { }

namespace TELTATRO.TextUtil { }
