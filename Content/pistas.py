# Writes the placeholder tracks circuito/circuitofut0..13.obj and the tree planes planos/*.obj
# under the folder given (the build runs it; see Content.targets).
# Model coordinates: world = (x, z, -y) * 2.54. colisiones.anadiryseparar takes vertex 16k+8 and
# vertex 16k as the two edges, so each segment is 16 vertices across the road.
# Why this ring (all 14 tracks are the same one):
# - Game1's roadside trees live where world Z > 540000 and |X| < 540000; a ring partly in that
#   zone makes List.RemoveRange throw, so the whole ring lies in it: centre (0, 0, 700000),
#   centre-line radius 150000.
# - Road 3000 wide: cars ride at 0.35-0.65 of it, clear of the 300 wall sphere, 600 apart
#   sideways (cars collide under 500), and every point of the road is within 9000 (carrera's
#   nearest-point search) and 3000 (checkpoints) of the edges and centre line.
# - 945 points per edge, about 1000 apart: more than the 400 a car moves in a frame (lap count
#   steps 1 -> 2), enough for the +-50 point windows of recolocar and the trees, the 12 points
#   between starting cars and seven checkpoints 135 apart.
# - Index N-1 -> 0 lies at world (0, 0, 550000) heading +X, the way the cars start; a lap is about
#   942000 units, 40-90 s of driving: within the 90 s countdown plus ScreenManager.tiempo (32-64 s)
#   per checkpoint, and the whole ring lies within ScreenManager.distancia (280-600 thousand).
# - Tree planes: 48 points on radii 125000 and 175000 round the same centre, 23500 off the road
#   and off the axes. The menu draws the tracks at 0.1 scale, at (0, 70000), under the overhead camera.
import math, os, sys

N, R, W, CZ = 945, 150000.0, 3000.0, 700000.0

def v(x, z):  # world X, Z on the ground -> model line
    return 'v %.3f %.3f 0\n' % (x / 2.54, -z / 2.54)

def punto(a, r):
    return r * math.sin(a), CZ - r * math.cos(a)

salida = sys.argv[1]
lineas = []
for k in range(N):
    a = 2 * math.pi * (k + 1) / N
    for i in range(16):  # 0 outer edge, across to 8 inner edge, back along 9-15
        t = (i if i <= 8 else 16 - i) / 8.0
        lineas.append(v(*punto(a, R + W / 2 - t * W)))
os.makedirs(os.path.join(salida, 'circuito'), exist_ok=True)
for n in range(14):
    with open(os.path.join(salida, 'circuito', 'circuitofut%d.obj' % n), 'w') as f:
        f.writelines(lineas)

arboles = [v(*punto(2 * math.pi * (j + 0.5) / 24, r)) for r in (125000, 175000) for j in range(24)]
os.makedirs(os.path.join(salida, 'planos'), exist_ok=True)
for nombre in sys.argv[2:]:
    with open(os.path.join(salida, 'planos', nombre + '.obj'), 'w') as f:
        f.writelines(arboles)
