/*
 * Declares a synchronous yes/no IsKasse check that takes no arguments.
 */
namespace ZalnoMex.Interfaces;

public interface IIsKasseService
{
    bool IsKasse();
}
