/*
 * Declares three font roles; default(FontRole) is Rounded, value 0.
 */
namespace Dalraro.Design;

public enum FontRole
{
    Rounded,
    Serif,
    System,
}
