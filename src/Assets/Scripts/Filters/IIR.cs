/*
 * Exponential smoothing filters: each push keeps factor of the old average and takes 1 - factor of
 * the new value. TimedIIR derives factor from the game time since its last push.
 */
using System;
using UnityEngine;

namespace Filters {
    public class IIR : Filter {
        private double accum;
        private double factor;
        
        public IIR(double memoryfactor) : this(0, memoryfactor) { 
        }
        
        public IIR(double init, double memoryfactor) {
            accum = init;
            factor=memoryfactor;
        }
        
        public void push(double datum) {
            // E.g. factor 0.9, accum 0, push 10: accum becomes 1.
            accum = accum * factor + datum * (1-factor);
        }
        
        public double get() {
            return accum;
        }
        
        public void reset(double init) {
            accum = init;
        }
    }
    
    public class TimedIIR : Filter {
        private double accum;
        private double halflife;
        double lastTime;
        
        public TimedIIR(double halflife) : this(0.0, halflife) {
        }
        public TimedIIR(double init, double halflife) {
            accum = init;
            this.halflife = halflife;
            // Negative infinity makes the first push's factor 0.5^infinity = 0, so the first datum
            // replaces the initial value.
            lastTime = double.NegativeInfinity;
        }

        public void push(double datum) {
            double time = Time.time;
            // E.g. halflife 2 with 2 s elapsed gives factor 0.5; a second push in the same frame
            // gets factor 1 and has no effect.
            double factor = Math.Pow(0.5, (time - lastTime) / halflife);
            lastTime = time;
            accum = accum * factor + datum * (1-factor);
        }
        
        public double get() {
            return accum;
        }
        
        public void reset(double init) {
            accum = init;
        }
    }
}
