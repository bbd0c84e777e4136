// The engine stand-in, the game's statics and PlayerPrefs are one per process: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
