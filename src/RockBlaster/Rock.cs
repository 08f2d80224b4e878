/*
 * Holds a rock's position, velocity and health. The constructor delegates to the public
 * Initialise, so an existing rock can be reset in place.
 */
namespace Game.RockBlaster
{
	class Rock
	{
		public int health;
		public float x;
		public float y;
		public float vx;
		public float vy;

		public Rock(int x, int y, float vx, float vy, int health)
		{
			Initialise(x, y, vx, vy, health);
		}

		public void Initialise(int x, int y, float vx, float vy, int health)
		{
			this.x = x;
			this.y = y;
			this.vx = vx;
			this.vy = vy;
			this.health = health;
		}
	}
}
