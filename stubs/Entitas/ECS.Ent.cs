// Stand-in for Entitas: the namespace ECS.Ent, imported by the game but holding nothing it uses.
namespace ECS.Ent
{
}
