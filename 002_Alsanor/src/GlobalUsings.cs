// The game's two namespaces use each other's types without a using, and five board files use Entitas' Entity without one: joined here for every file.
global using Alsanor.Futurama;
global using Alsanor.Solvovio;
global using Entitas;
