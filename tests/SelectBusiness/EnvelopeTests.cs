using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests {
	public class EnvelopeTests {
		static EnvelopeType Header() => new EnvelopeType("test", 1, (int)Envelope.EnvelopeNameStringType.Ok, false, 0, 0);

		static void Add(Envelope env, int number, double speed, bool min, params double[] condEvap) {
			for (int i = 0; i < condEvap.Length; i += 2)
				env.add(new EnvPoint(condEvap[i], condEvap[i + 1], min, 'N', number, speed));
		}

		[Fact]
		public void InsideReportsWhichEdgeAPointCrosses() {
			// min line (20,-25) (40,-25) (60,-5); max line (25,10) (60,10); the low edge slopes from
			// (20,-25) to (25,10), the high edge stands at 60.
			var env = new Envelope(Header(), 1);
			Assert.Equal(ErrorCode.NoEnvelope, env.inside(40, 0, 'N'));
			Add(env, 0, 0, true, 20, -25, 40, -25, 60, -5);
			Add(env, 0, 0, false, 25, 10, 60, 10);
			Assert.Equal(ErrorCode.NoError, env.inside(40, 0, 'N'));
			Assert.Equal(ErrorCode.LowCond, env.inside(15, 0, 'N'));
			// on the low edge at et 5 the condensing limit is 20 + 30/35 * 5 = 24.29
			Assert.Equal(ErrorCode.LowCond, env.inside(24, 5, 'N'));
			Assert.Equal(ErrorCode.NoError, env.inside(24.5, 5, 'N'));
			Assert.Equal(ErrorCode.HighCond, env.inside(61, 0, 'N'));
			// the min line at ct 50 lies halfway between -25 and -5
			Assert.Equal(ErrorCode.NoError, env.inside(50, -15, 'N'));
			Assert.Equal(ErrorCode.LowEvap, env.inside(50, -16, 'N'));
			Assert.Equal(ErrorCode.LowEvap, env.inside(30, -26, 'N'));
			Assert.Equal(ErrorCode.NoError, env.inside(60, 10, 'N'));
			Assert.Equal(ErrorCode.HighEvap, env.inside(50, 11, 'N'));

			Assert.True(env.getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond));
			Assert.Equal(new[] { -25.0, 10, 20, 60 }, new[] { minEvap, maxEvap, minCond, maxCond });
		}

		[Fact]
		public void VariableEnvelopeInterpolatesBetweenSpeeds() {
			// own points cover 50..70 Hz; odd-numbered points give envelopes at 30 Hz (min evap -15)
			// and 90 Hz (max evap 0).
			var env = new VariableEnvelope(Header(), 1, 70, false);
			Add(env, 2, 50, true, 20, -25, 60, -25);
			Add(env, 2, 50, false, 20, 10, 60, 10);
			Add(env, 1, 30, true, 20, -15, 60, -15);
			Add(env, 1, 30, false, 20, 10, 60, 10);
			Add(env, 1, 90, true, 20, -25, 60, -25);
			Add(env, 1, 90, false, 20, 0, 60, 0);
			Assert.Equal(ErrorCode.LowSpeed, env.inside(40, 0, 'N', 20));
			Assert.Equal(ErrorCode.HighSpeed, env.inside(40, 0, 'N', 100));
			Assert.Equal(ErrorCode.NoError, env.inside(40, 7, 'N', 60));
			Assert.Equal(ErrorCode.NoError, env.inside(40, -22, 'N', 60));
			// 80 Hz is halfway from the band top (70, max evap 10) to 90 Hz (0): max evap 5
			Assert.Equal(ErrorCode.HighEvap, env.inside(40, 7, 'N', 80));
			Assert.Equal(ErrorCode.NoError, env.inside(40, 4, 'N', 80));
			// 40 Hz is halfway from 30 Hz (min evap -15) to the band bottom (50, -25): min evap -20
			Assert.Equal(ErrorCode.LowEvap, env.inside(40, -22, 'N', 40));
			Assert.Equal(ErrorCode.NoError, env.inside(40, -19, 'N', 40));
			Assert.Equal(ErrorCode.HighEvap, env.inside(40, 4, 'N', 90));
		}
	}
}
