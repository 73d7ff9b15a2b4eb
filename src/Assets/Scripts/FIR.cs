/*
 * Smoothing filters over recent samples that share push, get and reset. FIR averages the last
 * fixed number of samples. TimedFIR sums the samples from the last duration seconds and divides by
 * that duration. WeightedFIR averages the signal over that time window by trapezoid integration.
 * The timed filters read Unity's Time.time in both push and get, so samples expire by game time
 * even when no new data arrives.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Filters {
    /// <summary>
    /// Keeps at most length samples. For example, with length 3, pushing 1, 2, 3, 4 keeps 2, 3, 4,
    /// and get returns 3.
    /// </summary>
    public class FIR : Filter {
        private int length;
        private Queue<double> points;
        
        public FIR(int length) {
            this.length = length;
            points = new Queue<double>();
        }
        
        public void push(double datum) {
            points.Enqueue(datum);
            while (points.Count > length) {
                points.Dequeue();
            }
        }
        
        public double get() {
            while (points.Count > length) {
                points.Dequeue();
            }
            double sum=0;
            foreach (double d in points) {
                sum += d;
            }
            // An empty queue returns 0 instead of dividing by zero; a length of 0 keeps the queue
            // permanently empty.
            return points.Count == 0 ? 0 : sum / points.Count;
        }
        
        /// <summary>
        /// Seeds the window with a single sample, so get returns init until more data arrives.
        /// </summary>
        public void reset(double init) {
            points.Clear();
            points.Enqueue(init);
        }
    }
    
    public class TimedFIR : Filter {
        private double duration;
        private Queue<KeyValuePair<double,double>> points;
        
        public TimedFIR(double duration) {
            this.duration = duration;
            points = new Queue<KeyValuePair<double, double>>();
        }
        
        public void push(double datum) {
            double time = Time.time;
            points.Enqueue(new KeyValuePair<double, double>(time, datum));
            while (points.Count>0 && time - points.Peek().Key > duration) {
                points.Dequeue();
            }
        }
        
        public double get() {
            double time = Time.time;
            while (points.Count > 0 && time - points.Peek().Key > duration) {
                points.Dequeue();
            }
            double sum=0;
            foreach (KeyValuePair<double, double> kv in points) {
                sum += kv.Value;
            }
            // Divides by the window length rather than the sample count, giving a total per
            // second. For example, with duration 2, samples 4 and 6 in the window give 5.
            return sum / duration;
        }
        
        /// <summary>
        /// The init argument is ignored; the filter simply starts empty.
        /// </summary>
        public void reset(double init) {
            points.Clear();
        }
    }
    
    public class WeightedFIR : Filter {
        private double init;
        private double duration;
        private Queue<KeyValuePair<double,double>> points;
        
        public WeightedFIR(double duration) : this(0, duration) {
        }
        
        public WeightedFIR(double init, double duration) {
            this.init = init;
            this.duration = duration;
            points = new Queue<KeyValuePair<double, double>>();
        }
        
        public void push(double datum) {
            points.Enqueue(new KeyValuePair<double,double>(Time.time, datum));
            double time = Time.time;
            while (points.Count > 0 && time - points.Peek().Key > duration) {
                // The last expired value becomes the level assumed at the window's left edge.
                init = points.Dequeue().Value;
            }
        }
        
        public double get() {
            double time = Time.time;
            while (points.Count > 0 && time - points.Peek().Key > duration) {
                init = points.Dequeue().Value;
            }
            if (points.Count==0) {
                return init;
            }
            double sum=0;
            // Integration starts at the window's left edge, using init as the value there. Each
            // segment then adds the mean of its two endpoints times its width, and the last value
            // is held until now. For example, with duration 1, init 0 and one sample of 2 taken
            // half a second ago, the sum is 0.5 plus 1, so get returns 1.5.
            var last = new KeyValuePair<double, double>(time-duration, init);
            foreach (KeyValuePair<double, double> kv in points) {
                double avg = (last.Value + kv.Value) / 2d;
                sum += avg * (kv.Key - last.Key);
                last = kv;
            }
            sum += last.Value * (time - last.Key);
            return sum / duration;
        }
        
        public void reset(double init) {
            this.init = init;
            points.Clear();
        }
    }    
}
