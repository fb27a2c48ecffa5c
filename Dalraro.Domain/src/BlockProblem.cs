/*
 * A closed set of reasons a block is rejected; the private constructor leaves the nested records
 * as the only cases.
 */
namespace Dalraro.Domain;

public abstract record BlockProblem
{
    private BlockProblem()
    {
    }

    public sealed record EmptyName : BlockProblem;

    public sealed record NothingToBlock : BlockProblem;

    public sealed record Schedule(ScheduleProblem Problem) : BlockProblem;

    public sealed record TooManyWebsites(int Count) : BlockProblem;

    public sealed record LimitReached : BlockProblem;
}
