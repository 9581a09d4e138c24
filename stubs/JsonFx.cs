// Stand-in for JsonFx (JsonFx.Json), which NuGet does not serve: MainGameView only names the namespace.
namespace JsonFx.Json
{
}
