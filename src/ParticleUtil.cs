/*
 * Moves one live particle a single step in one of eight directions and uses up one of its ticks.
 * Direction 0 decreases y, 2 increases x, 4 increases y and 6 decreases x, and the odd directions
 * combine their neighbours diagonally. A null particle or one with no ticks left is not touched,
 * and a direction outside 0 to 7 only spends a tick.
 */
namespace Game
{
    class ParticleUtil
    {
        public static void ProcessParticle(Particle particle)
        {
            if (particle != null && particle.ticks > 0)
            {
                switch (particle.dir)
                {
                    case 0:
                        particle.y--;
                        break;
                    case 1:
                        particle.x++;
                        particle.y--;
                        break;
                    case 2:
                        particle.x++;
                        break;
                    case 3:
                        particle.x++;
                        particle.y++;
                        break;
                    case 4:
                        particle.y++;
                        break;
                    case 5:
                        particle.x--;
                        particle.y++;
                        break;
                    case 6:
                        particle.x--;
                        break;
                    case 7:
                        particle.x--;
                        particle.y--;
                        break;
                }
                particle.ticks--;
            }
        }
    }
}
