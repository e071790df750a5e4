using Xunit;

// The tests share the game's static state (the server address, the loaded game config, the save data).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
