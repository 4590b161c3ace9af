/*
 * Four wall kinds for Zone1, visible only within this assembly.
 */
namespace Zone1
{
    enum WallType { WallU, WallC, WallA, WallL }
}
