// Stand-in for Cinemachine: the code only imports its namespace.
namespace Cinemachine
{
}
