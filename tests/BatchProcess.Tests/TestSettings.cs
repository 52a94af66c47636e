// The tests share Mono's WinForms, its registry and the controller's fixed ports, none of which may be used from two
// test threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
