/*
 * Names four ball kinds for Zone1, with Normal as value zero.
 */
namespace Zone1
{
    public enum BallType { Normal, Ultra, Clon, Lenta }
}
