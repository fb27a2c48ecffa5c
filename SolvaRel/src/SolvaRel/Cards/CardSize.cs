/*
 * The three sizes a pinned card can have; WidgetBoard keeps one per pin.
 */
namespace SolvaRel.Cards;

internal enum CardSize
{
    Small,
    Medium,
    Large,
}
