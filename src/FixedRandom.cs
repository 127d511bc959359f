/*
 * Deterministic pseudo-random generator in the multiply-with-carry style, seeded with two
 * integers; it can replay its sequence from the seed to give repeatable values per level.
 */
using UnityEngine;

public class FixedRandom {

	private int init_m_z;
	private int init_m_w;
	private int m_z;
	private int m_w;


	public FixedRandom() {
	}


	public FixedRandom(int z, int w) {
		InitRand(z,w);
	}

	private void InitRand(int z, int w) {
		init_m_z = z;	
		init_m_w = w;
		m_z = init_m_z;
		m_w = init_m_w;
	}

	private void reset() {
		m_z = init_m_z;
		m_w = init_m_w;
	}
	
	public int getRand() {

		// Each half multiplies its low 16 bits by a constant and adds its previous high 16 bits as
		// a carry; int arithmetic wraps on overflow.
		m_z = 36969 * (m_z & 65535) + (m_z >> 16);
		m_w = 18000 * (m_w & 65535) + (m_w >> 16);

		return (m_z << 16) + m_w;
	}


	/// <summary>
	/// Resets to the seed and then draws levelNumber values, so an equal levelNumber always gives
	/// the same result; a levelNumber of 0 leaves nb_shift at 0 and returns min.
	/// </summary>
	public int	get_random_borned(int levelNumber, int min, int max) {
		reset();
		int	nb_shift = 0;
		int	res;
		for (int i=0;i<levelNumber;i++) nb_shift = getRand();
		// The result lies from min up to max-1: with min 2, max 5 and a draw of -7, -7 % 3 is -1,
		// its absolute value is 1, and the result is 3.
		res = min + Mathf.Abs(nb_shift % (max-min));
		return res;
	}

	/// <summary>
	/// Continues from the current state without resetting to the seed.
	/// </summary>
	public int	get_next_random_borned(int min, int max) {
		int	nb_shift = getRand();
		int	res = min + Mathf.Abs(nb_shift % (max-min));
		return res;
	}
	
}
