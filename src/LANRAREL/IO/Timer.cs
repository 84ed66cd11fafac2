/*
 * Declares a class that has only an empty parameterless constructor.
 */
namespace LANRAREL.IO
{
    public class Timer
    {
        public Timer()
        {
        }

        
    }
}
