/*
 * Names four Zone1 power-ups numbered from one, so no member uses zero.
 */
namespace Zone1
{
    enum PowerUpType { Ultra = 1, Clon, Lento, Ancho }
}
