// STAND-IN for the FullSerializer namespace: imported by some scripts, never used.
namespace FullSerializer
{
}
