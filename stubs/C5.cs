// Stand-in for the C5 collections library: the scripts only write `using C5;`, and no registry serves the package.
namespace C5 { }
