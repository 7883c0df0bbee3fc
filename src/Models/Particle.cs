/*
 * Holds one 3D position, a size and two integer indices as public fields.
 */
using System.Windows.Media.Media3D;

namespace ZaldeVia.Models
{
    public class Particle
    {
        public Point3D Position;

        public double Size;
        
        public int XIndex;
        public int YIndex;
    }

}
