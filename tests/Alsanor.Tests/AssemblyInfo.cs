using Xunit;

// The game's contexts, the engine's frame loop and the working directory are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
