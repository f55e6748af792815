using Xunit;

// The stand-in Windows runs one app at a time (one Application.Current, one Window.Current), so the
// tests that start the app must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
