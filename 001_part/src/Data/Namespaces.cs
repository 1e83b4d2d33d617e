/*
 * Namespaces that using lines of the game name and take nothing from.
 */
namespace Data.Sound
{
}

namespace com.ralrerix.DataBuilder
{
}
