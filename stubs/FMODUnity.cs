// Stand-in for FMOD's Unity integration, which no registry serves: the audio engine's part is to
// print the path of each event it is told to play.
namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static void PlayOneShot(string path) => System.Console.WriteLine("FMOD: " + path);
    }
}
